// The shop group's prefabs: the shop popup with its tabs and buy buttons, the purchase-cancelled, unlock-slot, not-enough-coins, need-more-gems and free-slots popups, and the sale popup and tab each offer bundle holds.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The offers the server stand-in can run; their bundles hold the assets sale_&lt;name&gt; (popup) and sale_&lt;name&gt;_tab.</summary>
	private static readonly string[] Offers = { "newcomer", "doublesale", "patrick", "pirates", "valentine", "nfl", "camelot", "beerfest", "gems" };

	/// <summary>Shop product ids in the order ShowcaseManager indexes them (coins [0..6], gems [0..5], boosters [0..3] per type).</summary>
	private static readonly string[] CoinIds = { "24", "25", "26", "27", "28", "23", "29" };

	static partial void RegisterShopPopups()
	{
		Engine.RegisterPrefab("PopupsContainer.ShopPopup", BuildShop);
		Engine.RegisterPrefab("PopupsContainer.PurchaseCancelPopup", go =>
		{
			go.AddComponent<RectTransform>();
			PurchaseCancelledPopup popup = go.AddComponent<PurchaseCancelledPopup>();
			go.AddComponent<TweenScale>();
			popup.Email = TextInput("Email", go.transform);
			popup.Message = TextInput("Message", go.transform);
		});
		Field("PopupsContainer.BuySlotPopup", typeof(RectTransform), typeof(UnlockSlotPopup), typeof(BuyLevelLocalizer), typeof(TweenScale));
		Field("PopupsContainer.NotEnoughCoinsPopup", typeof(RectTransform), typeof(NoEnoughCoinsPopups), typeof(NeedMoreCoinsLocalizer), typeof(TweenScale));
		Field("PopupsContainer.NeedMoreGems", typeof(RectTransform), typeof(NeedMoreGems), typeof(NeedMoreGemsLocalizer), typeof(TweenScale));
		Field("PopupsContainer.FreeSlotsPopup", typeof(RectTransform), typeof(FreeSlotsPopup), typeof(FreeSlotsLocalizer), typeof(TweenScale));
		Field("PopupsContainer.FreeSlotsEndPopup", typeof(RectTransform), typeof(FreeSlotsTimeOverPopup), typeof(FreeSlotsEndLocalizer), typeof(TweenScale));
		foreach (string offer in Offers)
		{
			Engine.RegisterPrefab(OffersLoader.salePrefix + offer, go =>
			{
				go.AddComponent<RectTransform>();
				SalesPopup popup = go.AddComponent<SalesPopup>();
				go.AddComponent<TweenScale>();
				popup.Boosters = Labels(go.transform, "SaleBoosterX", 2, 4);
			});
			Engine.RegisterPrefab(OffersLoader.salePrefix + offer + "_tab", go =>
			{
				go.AddComponent<RectTransform>();
				go.AddComponent<Image>();
				go.AddComponent<Button>();
				SaleTab(go, OffersLoader.salePrefix + offer);
				go.AddComponent<SaleTabLocalizer>();
			});
		}
	}

	/// <summary>The lobby's offers loader and its top panel, where the running offer's tab goes (unless the lobby group put them there already).</summary>
	static partial void FillLobbyShop(Lobby lobby, Transform canvas)
	{
		if (GameObject.FindWithTag("TopPanel") == null)
		{
			Add("TopPanel", canvas, typeof(RectTransform)).tag = "TopPanel";
		}
		if (UnityEngine.Object.FindObjectOfType<OffersLoader>() == null)
		{
			Add("OffersLoader", null, typeof(OffersLoader));
		}
	}

	/// <summary>The shop: tabs coins (split 1 and 2), boosters (x5 with the all-types pack, x4, x3, x2), free, gems; each product a button whose ShopItem holds its id, with its price and count labels.</summary>
	private static void BuildShop(GameObject go)
	{
		go.AddComponent<RectTransform>();
		Shop shop = go.AddComponent<Shop>();
		ShopLocalizer localizer = go.AddComponent<ShopLocalizer>();
		go.AddComponent<TweenScale>();
		localizer.Resources = Data("Popups.json");
		localizer.Boosters = localizer.Free = localizer.BestValue = localizer.MostPopular = localizer.Secure = localizer.Hot = localizer.ChooseBooster = localizer.ChooseQuantity = new TextMeshProUGUI[0];
		string[] tabs = { "CoinsTab", "CoinsSplit2Tab", "BoostersTab", "FreeTab", "GemsTab" };
		shop.Tabs = new GameObject[tabs.Length];
		shop.TabsButtons = new Button[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			shop.Tabs[i] = Add(tabs[i], go.transform, typeof(RectTransform));
			shop.Tabs[i].SetActive(i == 0);
			shop.TabsButtons[i] = Add(tabs[i] + "Button", go.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
			shop.TabsButtons[i].interactable = i != 0;
		}
		shop.CurrentTab = 0;
		string[] boosterTabs = { "BoostersX5Tab", "BoostersX4Tab", "BoostersX3Tab", "BoostersX2Tab" };
		shop.BoosterTabs = new GameObject[boosterTabs.Length];
		shop.BoosterTabsButtons = new Button[boosterTabs.Length];
		for (int i = 0; i < boosterTabs.Length; i++)
		{
			shop.BoosterTabs[i] = Add(boosterTabs[i], shop.Tabs[2].transform, typeof(RectTransform));
			shop.BoosterTabs[i].SetActive(i == 0);
			shop.BoosterTabsButtons[i] = Add(boosterTabs[i] + "Button", shop.Tabs[2].transform, typeof(Image), typeof(Button)).GetComponent<Button>();
			shop.BoosterTabsButtons[i].interactable = i != 0;
		}
		shop.CurrentBoosterTab = 0;
		Transform[] coins = Products(shop.Tabs[0].transform, "Coins", CoinIds);
		shop.CoinsPricesSplit1 = Labels(coins, "Price");
		shop.CoinsCountSplit1 = Labels(coins, "Count");
		shop.CoinsCountTotalSplit1 = Labels(coins, "Total");
		shop.PercentsSplit1 = Labels(coins, "Percent");
		Transform[] coins2 = Products(shop.Tabs[1].transform, "CoinsB", CoinIds);
		shop.CoinsPricesSplit2 = Labels(coins2, "Price");
		shop.CoinsCountSplit2 = Labels(coins2, "Count");
		shop.CoinsCountTotalSplit2 = Labels(coins2, "Total");
		shop.PercentsSplit2 = Labels(coins2, "Percent");
		Transform[] gems = Products(shop.Tabs[4].transform, "Gems", Ids(50, 6));
		shop.GemsPrices = Labels(gems, "Price");
		shop.GemsCount = Labels(gems, "Count");
		shop.GemsTotalCount = Labels(gems, "Total");
		Transform[] x2 = Products(shop.BoosterTabs[3].transform, "BoostersX2_", Ids(30, 4));
		shop.BoostersX2Prices = Labels(x2, "Price");
		shop.BoostersX2Count = Labels(x2, "Count");
		Transform[] x3 = Products(shop.BoosterTabs[2].transform, "BoostersX3_", Ids(34, 4));
		shop.BoostersX3Prices = Labels(x3, "Price");
		shop.BoostersX3Count = Labels(x3, "Count");
		Transform[] x4 = Products(shop.BoosterTabs[1].transform, "BoostersX4_", Ids(38, 4));
		shop.BoostersX4Prices = Labels(x4, "Price");
		shop.BoostersX4Count = Labels(x4, "Count");
		Transform[] x5 = Products(shop.BoosterTabs[0].transform, "BoostersX5_", Ids(42, 4));
		shop.BoostersX5Prices = Labels(x5, "Price");
		shop.BoostersX5Count = Labels(x5, "Count");
		Transform pack = Products(shop.BoosterTabs[0].transform, "BoostersAll", new[] { "46" })[0];
		shop.AllBoostersPrice = Labels(new[] { pack }, "Price")[0];
		shop.AllBoostersCount = Labels(pack, "BoostersAllX", 2, 4);
		// The newcomer stripe over the coins, shown while that offer runs.
		shop.OfferElements = new[] { Add("NewcomerOffer", shop.Tabs[0].transform, typeof(RectTransform)) };
		shop.Particles = shop.TurnOffOnWeb = shop.ArrowsShineIphone = shop.ArrowsShineIpad = shop.BoosterTabsGreenButtons = new GameObject[0];
		shop.MostPopularsBestValuesShine = shop.BuyButtonShines = new ParticleSystem[0];
	}

	private static string[] Ids(int first, int count)
	{
		string[] ids = new string[count];
		for (int i = 0; i < count; i++)
		{
			ids[i] = (first + i).ToString();
		}
		return ids;
	}

	/// <summary>One buy button per product id, named prefix+id (the name to give "click Shop.BuyItem").</summary>
	private static Transform[] Products(Transform tab, string prefix, string[] ids)
	{
		Transform[] items = new Transform[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			GameObject item = Add(prefix + ids[i], tab, typeof(Image), typeof(Button), typeof(ShopItem));
			item.GetComponent<ShopItem>().ProductId = ids[i];
			items[i] = item.transform;
		}
		return items;
	}

	/// <summary>A label on each product, named after the product and the label's part.</summary>
	private static TextMeshProUGUI[] Labels(Transform[] items, string part)
	{
		return Array.ConvertAll(items, item => Add(item.name + part, item, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
	}

	/// <summary>Labels prefix+first .. prefix+(first+count-1) under one parent.</summary>
	private static TextMeshProUGUI[] Labels(Transform parent, string prefix, int first, int count)
	{
		TextMeshProUGUI[] labels = new TextMeshProUGUI[count];
		for (int i = 0; i < count; i++)
		{
			labels[i] = Add(prefix + (first + i), parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
		}
		return labels;
	}

	/// <summary>An input field the player types into ("type Name text"), returning the text it shows.</summary>
	private static Text TextInput(string name, Transform parent)
	{
		InputField input = Add(name, parent, typeof(Image), typeof(InputField)).GetComponent<InputField>();
		input.textComponent = Add(name + "Text", input.transform, typeof(Text)).GetComponent<Text>();
		return input.textComponent;
	}
}
