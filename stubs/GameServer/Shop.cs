// Game-server stand-in: offers (server_api.md §5.4), the showcase (§5.3), shop/showcase,
// shop/payment and shop/change (§6.10-6.12).
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>Active sales: name (e.g. "newcomer", "doublesale", "patrick") to finish time (UTC).</summary>
		public readonly Dictionary<string, DateTime> Offers = new Dictionary<string, DateTime>();
		/// <summary>When set, the "all slots open" promotion runs until this time (UTC).</summary>
		public DateTime? AllSlotsFinish;

		// Showcase products: price in cents and count, in the client's index order.
		private static readonly int[,] CoinProducts = { { 199, 20000 }, { 499, 60000 }, { 999, 150000 }, { 1999, 350000 }, { 4999, 1000000 }, { 9999, 2500000 }, { 19999, 6000000 } };
		private static readonly int[,] GemProducts = { { 199, 10 }, { 499, 30 }, { 999, 70 }, { 1999, 150 }, { 4999, 400 }, { 9999, 1000 } };
		private static readonly int[,] BoosterProducts = { { 99, 5 }, { 199, 12 }, { 499, 35 }, { 999, 80 } };

		private void RegisterShop()
		{
			Route("shop/showcase", call => Showcase());
			Route("shop/payment", Payment);
			Route("shop/change", Change);
		}

		public static string Stamp(DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		private JObject OffersObject()
		{
			var offers = new JObject();
			var now = Now;
			foreach (var pair in Offers)
			{
				if (pair.Value > now)
				{
					offers[pair.Key] = new JObject { { "start_at", Stamp(now.AddDays(-1)) }, { "finish_at", Stamp(pair.Value) } };
				}
			}
			return offers;
		}

		/// <summary>user/offers: data/offers first (so data[0] has no finish_at), then data/allslots.</summary>
		private JObject OffersReply()
		{
			var data = new JObject { { "offers", OffersObject() } };
			if (AllSlotsFinish != null && AllSlotsFinish.Value > Now)
			{
				data["allslots"] = new JObject { { "start_at", Stamp(Now.AddDays(-1)) }, { "finish_at", Stamp(AllSlotsFinish.Value) } };
			}
			return data;
		}

		private bool SaleDoubles()
		{
			var now = Now;
			DateTime until;
			return (Offers.TryGetValue("doublesale", out until) && until > now) || (Offers.TryGetValue("newcomer", out until) && until > now);
		}

		private static JArray Products(int[,] table, int multiplier = 1)
		{
			var list = new JArray();
			for (int i = 0; i < table.GetLength(0); i++)
			{
				list.Add(new JObject { { "price", table[i, 0] * multiplier }, { "items", new JArray { new JObject { { "count", table[i, 1] * multiplier } } } } });
			}
			return list;
		}

		public JObject Showcase()
		{
			var slots = new JObject();
			for (int slot = 2; slot <= 13; slot++)
			{
				slots["slot_" + slot + "_24h"] = new JObject { { "price", 99 + 20 * slot } };
				slots["slot_" + slot] = new JObject { { "price", 299 + 100 * slot } };
			}
			var sale = new JObject();
			foreach (string name in new[] { "newcomer", "patrick", "pirates", "doublesale", "valentine", "nfl", "camelot", "beerfest", "gems" })
			{
				sale["sale_" + name] = new JObject { { "price", 499 } };
			}
			return new JObject
			{
				{ "coins", Products(CoinProducts) },
				{ "gems", Products(GemProducts) },
				{ "boosters_x2", Products(BoosterProducts) },
				{ "boosters_x3", Products(BoosterProducts, 2) },
				{ "boosters_x4", Products(BoosterProducts, 3) },
				{ "boosters_x5", Products(BoosterProducts, 4) },
				{ "all_types", new JObject { { "all_10", new JObject { { "price", 1999 }, { "items", new JArray { new JObject { { "count", 10 } } } } } } } },
				{ "slots", slots },
				{ "daily", new JObject { { "daily", new JObject { { "price", 2 } } } } },
				{ "daily_x3", new JObject { { "daily_x3", new JObject { { "price", 5 } } } } },
				{ "sale", sale }
			};
		}

		/// <summary>
		/// shop/payment: plain fields system (android), responseData (the store's purchase JSON) and signature.
		/// A purchase is taken only when it is signed, purchased (purchaseState 0), of a product the
		/// showcase sells and with an order not seen before; its product is credited as the client credits it (§5.3).
		/// </summary>
		private JObject Payment(Call call)
		{
			var p = call.Player;
			if (call.Arg("system") != "android")
			{
				throw new ServerFailure("unknown store");
			}
			if (string.IsNullOrEmpty(call.Arg("signature")))
			{
				throw new ServerFailure("purchase not signed");
			}
			string receipt = call.Arg("responseData", string.Empty);
			JObject purchase;
			try
			{
				purchase = JObject.Parse(receipt);
			}
			catch (Exception)
			{
				throw new ServerFailure("wrong purchase data");
			}
			string product = (string)purchase["productId"] ?? string.Empty;
			string order = (string)purchase["orderId"] ?? string.Empty;
			if (!Sells(product) || order.Length == 0 || (int?)purchase["purchaseState"] != 0)
			{
				throw new ServerFailure("wrong purchase data");
			}
			if (!p.Orders.Add(order))
			{
				throw new ServerFailure("purchase already processed");
			}
			Credit(p, product);
			return new JObject { { "product", product }, { "user_status", UserStatus(p) } };
		}

		/// <summary>The showcase's products (§5.3), the slot unlocks and the sale bundles 101-103.</summary>
		private static bool Sells(string product)
		{
			int id;
			if (product.StartsWith("slot_", StringComparison.Ordinal))
			{
				string rest = product.Substring(5);
				if (rest.EndsWith("_24h", StringComparison.Ordinal))
				{
					rest = rest.Substring(0, rest.Length - 4);
				}
				return int.TryParse(rest, out id) && id >= 2 && id <= 13;
			}
			return int.TryParse(product, out id) && ((id >= 23 && id <= 46) || (id >= 50 && id <= 55) || (id >= 101 && id <= 103));
		}

		private void Credit(Player p, string product)
		{
			int twice = SaleDoubles() ? 2 : 1;
			int id;
			if (product.StartsWith("slot_", StringComparison.Ordinal))
			{
				string rest = product.Substring(5);
				bool day = rest.EndsWith("_24h", StringComparison.Ordinal);
				int slot;
				if (int.TryParse(day ? rest.Substring(0, rest.Length - 4) : rest, out slot))
				{
					if (day)
					{
						p.TmpSlots[slot] = Now.AddHours(24);
					}
					else
					{
						p.BoughtSlots.Add(slot);
					}
				}
				return;
			}
			if (!int.TryParse(product, out id))
			{
				return;
			}
			int[] coinIds = { 24, 25, 26, 27, 28, 23, 29 };
			int coinIndex = Array.IndexOf(coinIds, id);
			if (coinIndex >= 0)
			{
				p.Balance += (long)CoinProducts[coinIndex, 1] * twice;
			}
			else if (id >= 50 && id <= 55)
			{
				p.Gems += GemProducts[id - 50, 1] * twice;
			}
			else if (id >= 30 && id <= 45)
			{
				int type = (id - 30) / 4;
				p.Boosters[type] += BoosterProducts[(id - 30) % 4, 1] * (type + 1) * twice;
			}
			else if (id == 46)
			{
				for (int i = 0; i < 4; i++)
				{
					p.Boosters[i] += 10 * twice;
				}
			}
			else if (id == 103)
			{
				p.Gems += 60;
				p.Boosters[0] += 20;
			}
		}

		/// <summary>shop/change: buys a paid daily-wheel spin with gems (10001: 2 gems, 10002: x3 wheel, 5 gems).</summary>
		private JObject Change(Call call)
		{
			var p = call.Player;
			int product = call.IntArg("product_id");
			int cost = product == 10001 ? 2 : product == 10002 ? 5 : -1;
			if (cost < 0)
			{
				throw new ServerFailure("unknown product");
			}
			if (p.Gems < cost)
			{
				throw new ServerFailure("not enough gems");
			}
			p.Gems -= cost;
			p.DailyPaid = product == 10001 ? 1 : 3;
			return new JObject { { "user_status", UserStatus(p, false) } };
		}
	}
}
