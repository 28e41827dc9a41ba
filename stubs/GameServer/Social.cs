// Game-server stand-in: gifts between Facebook friends and invitations (server_api.md §6.19-6.23).
// A gift to a Facebook id with no player yet waits until that id logs in.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		public const int GiftCoins = 50;
		public const int InviteCoins = 250;

		private readonly Dictionary<string, List<string>> _pendingGifts = new Dictionary<string, List<string>>();

		private void RegisterSocial()
		{
			Route("gift/list", GiftList);
			Route("gift/get", GiftGet);
			Route("gift/getAll", GiftGetAll);
			Route("gift/send", GiftSend);
			Route("social/invoice", Invoice);
		}

		/// <summary>Gives a player a gift from a sender (a Facebook id), e.g. for tests; returns the gift id.</summary>
		public int AddGift(Player p, string sender)
		{
			lock (Sync)
			{
				int id = p.NextGiftId++;
				p.Gifts[id] = sender;
				return id;
			}
		}

		private List<string> TakePendingGifts(string facebookId)
		{
			List<string> senders;
			if (!_pendingGifts.TryGetValue(facebookId, out senders))
			{
				return new List<string>();
			}
			_pendingGifts.Remove(facebookId);
			return senders;
		}

		/// <summary>data: an object keyed by numeric gift id, {"&lt;gid&gt;": {"sender": "&lt;facebook id&gt;"}}.</summary>
		private JObject GiftList(Call call)
		{
			var gifts = new JObject();
			foreach (var pair in call.Player.Gifts.OrderBy(g => g.Key))
			{
				gifts[pair.Key.ToString()] = new JObject { { "sender", pair.Value } };
			}
			return gifts;
		}

		private JObject GiftGet(Call call)
		{
			var p = call.Player;
			int id = call.IntArg("gift_id");
			if (!p.Gifts.Remove(id))
			{
				throw new ServerFailure("empty gid");
			}
			p.Balance += GiftCoins;
			return new JObject { { "gift_id", id }, { "user_status", UserStatus(p) } };
		}

		private JObject GiftGetAll(Call call)
		{
			var p = call.Player;
			var applied = new JArray();
			foreach (int id in p.Gifts.Keys.OrderBy(k => k).ToList())
			{
				applied.Add(id);
				p.Balance += GiftCoins;
			}
			p.Gifts.Clear();
			return new JObject { { "applied", applied }, { "user_status", UserStatus(p) } };
		}

		private JObject GiftSend(Call call)
		{
			var p = call.Player;
			string friend = call.Arg("user_id", string.Empty);
			if (friend.Length == 0)
			{
				throw new ServerFailure("empty gid");
			}
			DateTime last;
			if (p.GiftsSent.TryGetValue(friend, out last) && Now - last < TimeSpan.FromHours(24))
			{
				throw new ServerFailure("gift already sent");
			}
			p.GiftsSent[friend] = Now;
			p.AchievementCounters[4]++;
			SendGift(p.FacebookId ?? p.Id.ToString(), friend);
			return new JObject { { "user_id", friend } };
		}

		/// <summary>A gift from a sender to a Facebook id: given at once to its player, or kept until that id logs in.</summary>
		public void SendGift(string sender, string facebookId)
		{
			lock (Sync)
			{
				var target = Players.ByFacebook(facebookId);
				if (target != null)
				{
					target.Gifts[target.NextGiftId++] = sender;
					return;
				}
				if (!_pendingGifts.ContainsKey(facebookId))
				{
					_pendingGifts[facebookId] = new List<string>();
				}
				_pendingGifts[facebookId].Add(sender);
			}
		}

		private JObject Invoice(Call call)
		{
			var p = call.Player;
			string friend = call.Arg("ext_id", string.Empty);
			if (friend.Length == 0)
			{
				throw new ServerFailure("cant find friend");
			}
			if (!p.Invoiced.Add(friend))
			{
				throw new ServerFailure("invoice already sent");
			}
			p.AchievementCounters[4]++;
			p.Balance += InviteCoins;
			return new JObject { { "ext_id", friend }, { "user_status", UserStatus(p) } };
		}
	}
}
