/*
 * Parses a server storefront description into static price and quantity tables, then applies
 * in-app purchases to the player's stored coins, gems and boosters. Either ShowcaseHandler, which
 * reads the sections under "data", or LoginShowcaseHandler, which reads the same sections at the
 * root, fills the tables. BuyItem later reads those tables by position through a fixed shop id
 * mapping, so it can only run after one of the handlers has filled them. Each single-pack purchase
 * also records an analytics monetization event, and BuyItem returns a label for what the player
 * received. All state is shared through public static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON;
using Amazon.MobileAnalytics;


public static class ShowcaseManager
{
	/// <summary>
	/// Price and count lists are parallel. Index i of CoinsPrices is the price of the pack whose
	/// size is CoinsCount[i], and both follow the order of the JSON children.
	/// </summary>
	public static List<float> CoinsPrices = new List<float>();
	public static List<int> CoinsCount = new List<int>();

	public static List<float> GemsPrices = new List<float>();
	public static List<int> GemsCount = new List<int>();

	public static List<float> BoostersX2Prices = new List<float>();
	public static List<int> BoostersX2Count = new List<int>();

	public static List<float> BoostersX3Prices = new List<float>();
	public static List<int> BoostersX3Count = new List<int>();

	public static List<float> BoostersX4Prices = new List<float>();
	public static List<int> BoostersX4Count = new List<int>();

	public static List<float> BoostersX5Prices = new List<float>();
	public static List<int> BoostersX5Count = new List<int>();

	/// <summary>
	/// When this is true, or OffersManager.DoubleSaleActive is set, BuyItem credits each fixed pack
	/// a second time.
	/// </summary>
	public static bool IsBuyWhenNewkommerActive = false;

	public static float BoostersAllTypesPrice;
	/// <summary>
	/// Holds four equal counts, one per booster type in the order X2, X3, X4, X5. Shop id "46"
	/// reads them.
	/// </summary>
	public static List<int> BoostersAllCount = new List<int>();

	/// <summary>
	/// Sized one less than SlotManager.SlotNames. Index i holds the price of the slot numbered i +
	/// 2, kept as the server's raw integer rather than divided by 100.
	/// </summary>
	public static int[] Slot24HPrices;
	public static int[] SlotLifetimePrices;


	public static float DailyPrice;
	public static int DailyX3Price;

	public static float SalePrice;

	/// <summary>
	/// Maps a sale entry name to its price in major units. Each handler builds a new dictionary
	/// rather than adding to the old one.
	/// </summary>
	public static Dictionary<string, double> SalePrices;
	public static int[] SaleBoosters = new int[4];
	public static int SaleCoins;

	public static string UserCurrency = "USD";

	public static decimal USDExchangeInv = 1.00m;
	public static decimal USDExchange = 1.00m;

	public static int CurrencyOffset = 100;

	/// <summary>
	/// Every list here is appended to rather than cleared, so the positions BuyItem relies on hold
	/// only when the lists have been filled once, in the order the server lists the packs.
	/// </summary>
	public static void ShowcaseHandler(JSONNode node)
	{
		foreach (JSONNode coins in node["data"]["coins"].Childs)
		{
			// Prices arrive as integers in hundredths, so 199 becomes 1.99f. Only the count of the
			// first item in each pack is read.
			CoinsPrices.Add((float)coins["price"].AsInt / 100f);
			CoinsCount.Add(coins["items"][0]["count"].AsInt);
		}
		foreach (JSONNode gems in node["data"]["gems"].Childs)
		{
			GemsPrices.Add((float)gems["price"].AsInt / 100f);
			GemsCount.Add(gems["items"][0]["count"].AsInt);
		}
		foreach (JSONNode boostersX2 in node["data"]["boosters_x2"].Childs)
		{
			BoostersX2Prices.Add((float)boostersX2["price"].AsInt / 100f);
			BoostersX2Count.Add(boostersX2["items"][0]["count"].AsInt);
		}
		foreach (JSONNode boostersX3 in node["data"]["boosters_x3"].Childs)
		{
			BoostersX3Prices.Add((float)boostersX3["price"].AsInt / 100f);
			BoostersX3Count.Add(boostersX3["items"][0]["count"].AsInt);
		}
		foreach (JSONNode boostersX4 in node["data"]["boosters_x4"].Childs)
		{
			BoostersX4Prices.Add((float)boostersX4["price"].AsInt / 100f);
			BoostersX4Count.Add(boostersX4["items"][0]["count"].AsInt);
		}
		foreach (JSONNode boostersX5 in node["data"]["boosters_x5"].Childs)
		{
			BoostersX5Prices.Add((float)boostersX5["price"].AsInt / 100f);
			BoostersX5Count.Add(boostersX5["items"][0]["count"].AsInt);
		}
		// The all-types bundle price uses the same hundredths conversion.
		BoostersAllTypesPrice = (float)node["data"]["all_types"]["all_10"]["price"].AsInt / 100f;
		// The single all_10 count is added four times, once per booster type, so the bundle gives
		// equal amounts of X2, X3, X4 and X5.
		for (int i = 0; i < 4; i++)
		{
			BoostersAllCount.Add(node["data"]["all_types"]["all_10"]["items"][0]["count"].AsInt);
		}

		Slot24HPrices = new int[SlotManager.SlotNames.Length - 1];
		SlotLifetimePrices = new int[SlotManager.SlotNames.Length - 1];
		// Keys start at slot_2. For example, with four slot names the loop runs i = 0..2, reading
		// slot_2, slot_3 and slot_4 along with their "_24h" variants.
		for (int i = 0; i < SlotManager.SlotNames.Length - 1; i++)
		{
			Slot24HPrices[i] = node["data"]["slots"]["slot_" + (i + 2) + "_24h"]["price"].AsInt;
			SlotLifetimePrices[i] = node["data"]["slots"]["slot_" + (i + 2)]["price"].AsInt;
		}
		// Both daily prices keep the server's raw integer and are not divided by 100 like the pack
		// prices.
		DailyPrice = node["data"]["daily"]["daily"]["price"].AsInt;
		DailyX3Price = node["data"]["daily_x3"]["daily_x3"]["price"].AsInt;

		SalePrices = new Dictionary<string, double>();
		List<string> keys = node["data"]["sale"].Keys.ToList();
		foreach (var key in keys)
		{
			Debug.LogError("T.price: " + node["data"]["sale"][key]["price"]);

			var keyCasted = Convert.ToString(key);
			// If a key repeats, the later price overwrites the earlier one instead of Add throwing
			// on the duplicate key.
			if (SalePrices.ContainsKey(keyCasted))
				SalePrices[keyCasted] = (double)node["data"]["sale"][key]["price"].AsInt / 100f;
			else
				SalePrices.Add(keyCasted, (double)node["data"]["sale"][key]["price"].AsInt / 100f);
		}


	}

	/// <summary>
	/// Same parsing as ShowcaseHandler, but the sections sit at the root of node rather than under
	/// "data".
	/// </summary>
	public static void LoginShowcaseHandler(JSONNode node)
	{
		foreach (JSONNode coins in node["coins"].Childs)
		{
			CoinsPrices.Add((float)coins["price"].AsInt / 100f);
			CoinsCount.Add(coins["items"][0]["count"].AsInt);
		}
		foreach (JSONNode gems in node["gems"].Childs)
		{
			GemsPrices.Add((float)gems["price"].AsInt / 100f);
			GemsCount.Add(gems["items"][0]["count"].AsInt);
		}
		foreach (JSONNode boostersX2 in node["boosters_x2"].Childs)
		{
			BoostersX2Prices.Add((float)boostersX2["price"].AsInt / 100f);
			BoostersX2Count.Add(boostersX2["items"][0]["count"].AsInt);
		}
		foreach (JSONNode boostersX3 in node["boosters_x3"].Childs)
		{
			BoostersX3Prices.Add((float)boostersX3["price"].AsInt / 100f);
			BoostersX3Count.Add(boostersX3["items"][0]["count"].AsInt);
		}
		foreach (JSONNode boostersX4 in node["boosters_x4"].Childs)
		{
			BoostersX4Prices.Add((float)boostersX4["price"].AsInt / 100f);
			BoostersX4Count.Add(boostersX4["items"][0]["count"].AsInt);
		}
		foreach (JSONNode boostersX5 in node["boosters_x5"].Childs)
		{
			BoostersX5Prices.Add((float)boostersX5["price"].AsInt / 100f);
			BoostersX5Count.Add(boostersX5["items"][0]["count"].AsInt);
		}
		BoostersAllTypesPrice = node["all_types"]["all_10"]["price"].AsInt / 100f;
		for (int i = 0; i < 4; i++)
		{
			BoostersAllCount.Add(node["all_types"]["all_10"]["items"][0]["count"].AsInt);
		}

		Slot24HPrices = new int[SlotManager.SlotNames.Length - 1];
		SlotLifetimePrices = new int[SlotManager.SlotNames.Length - 1];
		// Same slot indexing as in ShowcaseHandler: index i reads slot_(i + 2) and slot_(i +
		// 2)_24h.
		for (int i = 0; i < SlotManager.SlotNames.Length - 1; i++)
		{
			Slot24HPrices[i] = node["slots"]["slot_" + (i + 2) + "_24h"]["price"].AsInt;
			SlotLifetimePrices[i] = node["slots"]["slot_" + (i + 2)]["price"].AsInt;
		}
		DailyPrice = node["daily"]["daily"]["price"].AsInt;
		DailyX3Price = node["daily_x3"]["daily_x3"]["price"].AsInt;

		SalePrices = new Dictionary<string, double>();
		// The sale dictionary is rebuilt from this node's "sale" keys, and the price of each key
		// is divided by 100.
		List<string> keys = node["sale"].Keys.ToList();
		foreach (var key in keys)
		{
			var keyCasted = Convert.ToString(key);
			if (SalePrices.ContainsKey(keyCasted))
				SalePrices[keyCasted] = (double)node["sale"][key]["price"].AsInt / 100f;
			else
				SalePrices.Add(keyCasted, (double)node["sale"][key]["price"].AsInt / 100f);
		}
	}

	public static void MonetizationEventAdd(int count, double price, string shopId)
	{
		// The event carries the shop id as product, a fixed "USD" currency and the price, and is
		// recorded through the analytics manager held by AWSMobileController.Instance.
		MobileAnalyticsManager.MonetizationEvent monEvent = new MobileAnalyticsManager.MonetizationEvent()
		{
			ProductId = shopId,
			Currency = "USD",
			Store = "AppStore",
			ItemPrice = price
		};

		Debug.LogWarning("price = " + price);

		monEvent.Store = "PlayMarket";

		AWSMobileController.Instance.AnalyticsManager.RecordEvent(monEvent);
	}

	/// <summary>
	/// Credits the goods for shopId to UserData and returns "coins", "gems", "boosters" or "sale".
	/// Known ids map to fixed list positions, and any other id credits the coins, gems and boosters
	/// arguments instead. A known id whose list is too short throws ArgumentOutOfRangeException;
	/// for example, "29" needs at least seven coin packs.
	/// </summary>
	public static string BuyItem(string shopId, int coins = 0, int gems = 0, int[] boosters = null)
	{
		#region fixing balance before purchase (to understand, from where we makes purchase)
		// These snapshots let the returned label follow from what actually changed during the
		// switch.
		var lastBalance = UserData.Balance;
		var lastGems = UserData.Gems;
		#endregion

		bool sale = false;
		double price = 0;
		string descr;

		switch (shopId)
		{
			// Coin ids do not follow list order. "23" takes index 5, "24" to "28" take indexes 0
			// to 4, and "29" takes index 6.
			case "23":
				UserData.Balance += CoinsCount[5];
				price = CoinsPrices[5];
				MonetizationEventAdd(CoinsCount[5], price, shopId);
				// The bonus repeats only the credit. For a 1000-coin pack the balance rises by
				// 2000, while price and the analytics event still describe one pack.
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Balance += CoinsCount[5];
				break;
			case "24":
				UserData.Balance += CoinsCount[0];
				price = CoinsPrices[0];
				MonetizationEventAdd(CoinsCount[0], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Balance += CoinsCount[0];
				break;
			case "25":
				UserData.Balance += CoinsCount[1];
				price = CoinsPrices[1];
				MonetizationEventAdd(CoinsCount[1], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Balance += CoinsCount[1];
				break;
			case "26":
				UserData.Balance += CoinsCount[2];
				price = CoinsPrices[2];
				MonetizationEventAdd(CoinsCount[2], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Balance += CoinsCount[2];
				break;
			case "27":
				UserData.Balance += CoinsCount[3];
				price = CoinsPrices[3];
				MonetizationEventAdd(CoinsCount[3], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Balance += CoinsCount[3];
				break;
			case "28":
				UserData.Balance += CoinsCount[4];
				price = CoinsPrices[4];
				MonetizationEventAdd(CoinsCount[4], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Balance += CoinsCount[4];
				break;
			case "29":
				UserData.Balance += CoinsCount[6];
				price = CoinsPrices[6];
				MonetizationEventAdd(CoinsCount[6], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Balance += CoinsCount[6];
				break;

			// Gem ids "50" to "55" map directly to GemsCount indexes 0 to 5.
			case "50":
				UserData.Gems += GemsCount[0];
				price = GemsPrices[0];
				MonetizationEventAdd(GemsCount[0], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Gems += GemsCount[0];
				break;
			case "51":
				UserData.Gems += GemsCount[1];
				price = GemsPrices[1];
				MonetizationEventAdd(GemsCount[1], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Gems += GemsCount[1];
				break;
			case "52":
				UserData.Gems += GemsCount[2];
				price = GemsPrices[2];
				MonetizationEventAdd(GemsCount[2], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Gems += GemsCount[2];
				break;
			case "53":
				UserData.Gems += GemsCount[3];
				price = GemsPrices[3];
				MonetizationEventAdd(GemsCount[3], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Gems += GemsCount[3];
				break;
			case "54":
				UserData.Gems += GemsCount[4];
				price = GemsPrices[4];
				MonetizationEventAdd(GemsCount[4], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Gems += GemsCount[4];
				break;
			case "55":
				UserData.Gems += GemsCount[5];
				price = GemsPrices[5];
				MonetizationEventAdd(GemsCount[5], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.Gems += GemsCount[5];
				break;

			// Booster ids come in blocks of four: "30"-"33" for X2, "34"-"37" for X3, "38"-"41"
			// for X4 and "42"-"45" for X5. Each block uses indexes 0 to 3 in order.
			case "30":
				UserData.BoosterX2 += BoostersX2Count[0];
				price = BoostersX2Prices[0];
				MonetizationEventAdd(BoostersX2Count[0], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX2 += BoostersX2Count[0];
				break;
			case "31":
				UserData.BoosterX2 += BoostersX2Count[1];
				price = BoostersX2Prices[1];
				MonetizationEventAdd(BoostersX2Count[1], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX2 += BoostersX2Count[1];
				break;
			case "32":
				UserData.BoosterX2 += BoostersX2Count[2];
				price = BoostersX2Prices[2];
				MonetizationEventAdd(BoostersX2Count[2], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX2 += BoostersX2Count[2];
				break;
			case "33":
				UserData.BoosterX2 += BoostersX2Count[3];
				price = BoostersX2Prices[3];
				MonetizationEventAdd(BoostersX2Count[3], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX2 += BoostersX2Count[3];
				break;

			case "34":
				UserData.BoosterX3 += BoostersX3Count[0];
				price = BoostersX3Prices[0];
				MonetizationEventAdd(BoostersX3Count[0], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX3 += BoostersX3Count[0];
				break;
			case "35":
				UserData.BoosterX3 += BoostersX3Count[1];
				price = BoostersX3Prices[1];
				MonetizationEventAdd(BoostersX3Count[1], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX3 += BoostersX3Count[1];
				break;
			case "36":
				UserData.BoosterX3 += BoostersX3Count[2];
				price = BoostersX3Prices[2];
				MonetizationEventAdd(BoostersX3Count[2], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX3 += BoostersX3Count[2];
				break;
			case "37":
				UserData.BoosterX3 += BoostersX3Count[3];
				price = BoostersX3Prices[3];
				MonetizationEventAdd(BoostersX3Count[3], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX3 += BoostersX3Count[3];
				break;

			case "38":
				UserData.BoosterX4 += BoostersX4Count[0];
				price = BoostersX4Prices[0];
				MonetizationEventAdd(BoostersX4Count[0], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX4 += BoostersX4Count[0];
				break;
			case "39":
				UserData.BoosterX4 += BoostersX4Count[1];
				price = BoostersX4Prices[1];
				MonetizationEventAdd(BoostersX4Count[1], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX4 += BoostersX4Count[1];
				break;
			case "40":
				UserData.BoosterX4 += BoostersX4Count[2];
				price = BoostersX4Prices[2];
				MonetizationEventAdd(BoostersX4Count[2], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX4 += BoostersX4Count[2];
				break;
			case "41":
				UserData.BoosterX4 += BoostersX4Count[3];
				price = BoostersX4Prices[3];
				MonetizationEventAdd(BoostersX4Count[3], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX4 += BoostersX4Count[3];
				break;

			case "42":
				UserData.BoosterX5 += BoostersX5Count[0];
				price = BoostersX5Prices[0];
				MonetizationEventAdd(BoostersX5Count[0], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX5 += BoostersX5Count[0];
				break;
			case "43":
				UserData.BoosterX5 += BoostersX5Count[1];
				price = BoostersX5Prices[1];
				MonetizationEventAdd(BoostersX5Count[1], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX5 += BoostersX5Count[1];
				break;
			case "44":
				UserData.BoosterX5 += BoostersX5Count[2];
				price = BoostersX5Prices[2];
				MonetizationEventAdd(BoostersX5Count[2], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX5 += BoostersX5Count[2];
				break;
			case "45":
				UserData.BoosterX5 += BoostersX5Count[3];
				price = BoostersX5Prices[3];
				MonetizationEventAdd(BoostersX5Count[3], price, shopId);
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
					UserData.BoosterX5 += BoostersX5Count[3];
				break;

			// The bundle credits all four booster types from BoostersAllCount, sets price to the
			// all-types bundle price, and is doubled under the same conditions as single packs.
			case "46":
				UserData.BoosterX2 += BoostersAllCount[0];
				UserData.BoosterX3 += BoostersAllCount[1];
				UserData.BoosterX4 += BoostersAllCount[2];
				UserData.BoosterX5 += BoostersAllCount[3];
				price = BoostersAllTypesPrice;
				if (IsBuyWhenNewkommerActive || OffersManager.DoubleSaleActive)
				{
					UserData.BoosterX2 += BoostersAllCount[0];
					UserData.BoosterX3 += BoostersAllCount[1];
					UserData.BoosterX4 += BoostersAllCount[2];
					UserData.BoosterX5 += BoostersAllCount[3];
				}
				break;

			// A fixed reward of 60 gems and 20 X2 boosters that is never doubled. Price stays 0,
			// and the sale flag forces the "sale" label.
			case "103":
				UserData.Gems += 60;
				UserData.BoosterX2 += 20;
				sale = true;
				break;

			// Any unknown id lands here. Zero amounts are skipped, and boosters are applied only
			// when the array is non-null with exactly four entries, in the order X2, X3, X4, X5.
			default:
				if (coins != 0)
					UserData.Balance += coins;
				if (gems != 0)
					UserData.Gems += gems;
				if (boosters != null && boosters.Length == 4)
				{
					UserData.BoosterX2 += boosters[0];
					UserData.BoosterX3 += boosters[1];
					UserData.BoosterX4 += boosters[2];
					UserData.BoosterX5 += boosters[3];
				}
				sale = true;
				break;
		}

		// Later checks override earlier ones, so gems beat coins and sale beats both. For example,
		// the default path with coins=100 and gems=5 returns "sale", id "50" returns "gems", and
		// id "46" returns "boosters" because neither balance nor gems rose.
		descr = "boosters";
		if (UserData.Balance > lastBalance)
			descr = "coins";
		if (UserData.Gems > lastGems)
			descr = "gems";
		if (sale)
			descr = "sale";

		// compare last and current Balance and Gems and return result

		AWSMobileController.TotalMoneyPaid += (float)price;
		// The counter goes up on every call, while the running total just above grows only on
		// paths that set price. The sale paths therefore add to the count but not to the total.
		AWSMobileController.PaymentCounter++;

		return descr;
	}

}
