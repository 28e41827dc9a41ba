// Game-server stand-in: user/status, user/offers, user/achievments, user/setLocale, user/feedback,
// user/slot, system/status and the debug cheats (server_api.md §6.4-6.9, §6.24, §6.25).
using System;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		private void RegisterUser()
		{
			Route("user/status", UserStatusCall);
			Route("user/offers", call => OffersReply());
			Route("user/achievments", call => Achievements.List(call.Player));
			Route("user/setLocale", SetLocale);
			Route("user/feedback", Feedback);
			Route("user/slot", ChangeSlot);
			Route("system/status", call => new JObject { { "time", Epoch }, { "version", new JObject { { "current", BuildVersion } } } });
			Route("cheat/index", CheatIndex);
			Route("cheat/increaseLevel", call => Cheat(call.Player, "level"));
			Route("cheat/enableBonusGame", call => Cheat(call.Player, "bonus_game"));
			Route("cheat/enableBonusGameBeer", call => Cheat(call.Player, "bonus_game"));
			Route("cheat/addFreeSpins", call => Cheat(call.Player, "free_spins"));
			Route("cheat/camelotSpecialMechanic", call => Cheat(call.Player, "free_spins"));
			Route("cheat/miamiSpecialMechanic", call => Cheat(call.Player, "special_mechanic"));
			Route("cheat/dinerSpecialMechanic", call => Cheat(call.Player, "special_mechanic"));
		}

		/// <summary>data/status (§5.2) plus data/split and the legacy lobby keys.</summary>
		private JObject UserStatusCall(Call call)
		{
			var p = call.Player;
			return new JObject
			{
				{ "status", UserStatus(p, false) },
				{ "split", 1 },
				{ "balance", Clamp(p.Balance) },
				{ "points", Clamp(p.Points) },
				{ "next_level", new JObject { { "points", Clamp(p.NextLevelPoints) } } },
				{ "level", p.Level },
				{ "slots", p.UnlockedSlots(Now).Count }
			};
		}

		private JObject SetLocale(Call call)
		{
			string locale = call.Arg("locale", string.Empty);
			if (locale.Length == 0)
			{
				throw new ServerFailure("empty locale");
			}
			call.Player.Locale = locale;
			return new JObject { { "locale", locale } };
		}

		private JObject Feedback(Call call)
		{
			call.Player.Feedback.Add("email=" + call.Arg("email", string.Empty) + " text=" + call.Arg("text", string.Empty));
			return new JObject { { "sent", true } };
		}

		/// <summary>slot_id 1..13 selects the slot; 0 or -1 keeps it. The nonce is in the envelope.</summary>
		private JObject ChangeSlot(Call call)
		{
			var p = call.Player;
			int slot = call.IntArg("slot_id", 0);
			if (slot >= 1 && slot <= 13 && slot != p.Slot)
			{
				p.Slot = slot;
				p.Bonus = null;
				p.Risk = null;
			}
			return new JObject { { "slot", p.Slot }, { "lines", new JObject { { "max", p.MaxLines } } } };
		}

		private JObject CheatIndex(Call call)
		{
			return Cheat(call.Player, call.Arg("name", string.Empty));
		}

		private JObject Cheat(Player p, string name)
		{
			switch (name)
			{
				case "level":
					p.AddPoints(Math.Max(1, Levels.Threshold(p.Level) - p.Points));
					break;
				case "balance":
					p.Balance += 1000000;
					break;
				case "gems":
					p.Gems += 1000;
					break;
				case "boosters":
					for (int i = 0; i < 4; i++)
					{
						p.Boosters[i] += 10;
					}
					break;
				case "bonus_game":
					p.ForceBonus = true;
					break;
				case "risk_game":
					p.ForceRisk = true;
					break;
				case "free_spins":
					p.FreeSpins += 5;
					break;
				case "special_mechanic":
					p.ForceSpecial = true;
					break;
				default:
					throw new ServerFailure("unknown cheat " + name);
			}
			return new JObject { { "user_status", UserStatus(p) } };
		}
	}
}
