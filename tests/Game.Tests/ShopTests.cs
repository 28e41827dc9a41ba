// Unlocking a slot, the shop, purchase cancelled and feedback, sale offers (their tabs in the lobby and a slot), not enough coins, need more gems, rating from the free tab;
// the paid branch (billing set to paid by the tests alone) and the rules it rests on: product id to credit, the sale doubling, offer time left, the e-mail check.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>The billing events are static, as in a process: each test's login (SlotShopStatic.Init) subscribes afresh, so earlier tests' subscriptions go.</summary>
	public ShopTests()
	{
		foreach (string name in new[] { "OnPurchaseFlowFinishedAction", "OnBillingConnectFinishedAction" })
		{
			// The fields are private statics, so they are found with NonPublic and Static, and
			// null is passed as the target object.
			typeof(UM_InAppPurchaseManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
	}

	private static T Live<T>() where T : Component
	{
		// SingleOrDefault gives null when none is live and throws if two are, so Live also checks
		// that at most one exists.
		return Engine.FindComponents(typeof(T)).Cast<T>().SingleOrDefault();
	}

	/// <summary>Billing pays: the one switch, set from the tests only.</summary>
	private static void BillingPays()
	{
		// Until this is set, the purchases in these tests end cancelled and send no payment to the
		// server.
		UM_InAppPurchaseManager.Instance.PurchasesSucceed = true;
	}

	/// <summary>From the lobby: opens the shop, goes to the tab and taps the product's buy button.</summary>
	private void Buy(string tab, string item)
	{
		// The waits let the shop scene and the billing flow finish; the tab click and the buy
		// click run back to back.
		Do("click LobbyGui.LobbyShopClick");
		Do("wait 2");
		Do("click Shop." + tab);
		Do("click Shop.BuyItem " + item);
		Do("wait 2");
	}

	[Fact]
	public void ShopShowsTheShowcaseAndAnUnpaidPurchaseEndsCancelled()
	{
		LogInAsGuest();
		Buy("TabGemsClick", "Gems51");
		Assert.Contains("[label] Coins24Price: $1.99", Screen);
		Assert.Contains("[label] Gems51Total: 30", Screen);
		Assert.Contains("[label] BoostersX5_45Count: 320", Screen);
		// Tabs[4] is the tab that TabGemsClick opens, and Tabs[0] is hidden once it shows.
		Assert.True(Shop.Instance.Tabs[4].activeSelf);
		Assert.False(Shop.Instance.Tabs[0].activeSelf);
		// Without billing switched on, purchase 51 is cancelled: the cancelled popup opens, no
		// payment reaches the server, and gems stay at the starting 10.
		Assert.Contains("[billing] purchase 51: cancelled", Screen);
		Assert.NotNull(Live<PurchaseCancelledPopup>());
		Assert.Empty(Server.Requests.Named("shop/payment"));
		Assert.Equal(10, UserData.Gems);
	}

	[Fact]
	public void CancelledPopupSendsFeedbackWithTheTypedEmailOnlyWhenValid()
	{
		LogInAsGuest();
		Buy("TabCoinsClick", "Coins24");
		// An address with no domain suffix fails the check and raises the alert; the full address
		// typed next sends the feedback.
		Do("type Email player@example");
		Do("type Message It did not go through");
		Do("click PurchaseCancelledPopup.SendEmailButton");
		Assert.Contains("[js] alert('Invalid email! Please check the e-mail address');", Screen);
		Do("type Email player@example.com");
		Do("click PurchaseCancelledPopup.SendEmailButton");
		Do("wait 2");
		Assert.Equal("player@example.com", Server.Requests.Single(r => r.Path == "api/user/feedback")["email"]);
		// The server keeps the feedback with a text= part, and the message must be followed by the
		// user id and place:shop markers, one per line.
		Assert.Equal("It did not go through\nid:" + UserData.Uid + ";place:shop;", Server.Players.All.Single().Feedback.Single().Split(new[] { " text=" }, 2, StringSplitOptions.None)[1]);
		Assert.Null(Live<PurchaseCancelledPopup>());
	}

	[Theory]
	[InlineData("", false)]
	[InlineData("a..b@example.com", false)]
	[InlineData("name@exa..mple.com", false)]
	[InlineData("first.last+tag@example.co.uk", true)]
	[InlineData("kunde@bücher.example", true)]
	public void EmailCheck(string email, bool valid)
	{
		// IsValidEmail is called on a fresh component: empty input and doubled dots fail, while a
		// plus tag, a multi-part domain and a non-ASCII domain pass.
		Assert.Equal(valid, new GameObject("popup").AddComponent<PurchaseCancelledPopup>().IsValidEmail(email));
	}

	[Fact]
	public void PaidPurchaseIsValidatedByTheServerThenCreditedReportedAndOffersRefreshed()
	{
		GameServer.Player player = LogInAsGuest();
		BillingPays();
		Buy("TabCoinsClick", "Coins25");
		GameServer.ServerRequest payment = Server.Requests.Single(r => r.Path == "api/shop/payment");
		// The payment request carries the platform and the store's response data with the product
		// id; success means the server accepted it before anything was credited.
		Assert.Equal("android", payment["system"]);
		Assert.Contains("\"productId\":\"25\"", payment["responseData"]);
		Assert.True(payment.Success);
		// Product 25 adds 60,000 to the 50,000 start, on the client and on the server alike.
		Assert.Equal(50000 + 60000, UserData.Balance);
		Assert.Equal(50000 + 60000, player.Balance);
		Assert.Contains("[mat] session user=" + player.Id + " paying=yes", Screen);
		Assert.Equal(1, AWSMobileController.PaymentCounter);
		var paths = Server.Requests.ToList().Select(r => r.Path).ToList();
		// Only requests made from the payment onward are searched, so the offers refresh must come
		// after it.
		Assert.Contains("api/user/offers", paths.Skip(paths.IndexOf("api/shop/payment")));
		Assert.Null(Live<PurchaseCancelledPopup>());
	}

	[Fact]
	public void RefusedPaymentCreditsNothingAndSaysSomethingWentWrong()
	{
		LogInAsGuest();
		BillingPays();
		// The server refuses the payment: one attempt is made, nothing is credited, the payment
		// counter stays 0 and the generic popup shows.
		Server.Fail("shop/payment", "wrong purchase data");
		Buy("TabGemsClick", "Gems50");
		Assert.Single(Server.Requests.Named("shop/payment"));
		Assert.Equal(10, UserData.Gems);
		Assert.Equal(0, AWSMobileController.PaymentCounter);
		Assert.Contains("[label] Title: Something went wrong", Screen);
	}

	[Fact]
	public void EachProductIdCreditsItsShowcaseItem()
	{
		LogInAsGuest();
		// Starting values are captured so that each credit is checked as a difference from them.
		int balance = UserData.Balance, gems = UserData.Gems, x2 = UserData.BoosterX2, x3 = UserData.BoosterX3, x5 = UserData.BoosterX5;
		// BuyItem returns the category of the product id and credits the client at once, without
		// billing.
		Assert.Equal("coins", ShowcaseManager.BuyItem("23"));
		Assert.Equal(balance + ShowcaseManager.CoinsCount[5], UserData.Balance);
		Assert.Equal("gems", ShowcaseManager.BuyItem("55"));
		Assert.Equal(gems + 1000, UserData.Gems);
		Assert.Equal("boosters", ShowcaseManager.BuyItem("37"));
		Assert.Equal(x3 + ShowcaseManager.BoostersX3Count[3], UserData.BoosterX3);
		Assert.Equal("boosters", ShowcaseManager.BuyItem("46"));
		Assert.Equal(x5 + 10, UserData.BoosterX5);
		// Sale 103 adds 60 gems on top of the 1,000 from product 55, and 30 X2 boosters in two
		// amounts.
		Assert.Equal("sale", ShowcaseManager.BuyItem("103"));
		Assert.Equal(gems + 1060, UserData.Gems);
		Assert.Equal(x2 + 10 + 20, UserData.BoosterX2);
		// Sale 101 takes coins and booster counts as arguments; 5,000 coins and counts of 1 each
		// raise the balance by 5,000 and X5 by one more.
		Assert.Equal("sale", ShowcaseManager.BuyItem("101", 5000, 0, new[] { 1, 1, 1, 1 }));
		Assert.Equal(balance + ShowcaseManager.CoinsCount[5] + 5000, UserData.Balance);
		Assert.Equal(x5 + 11, UserData.BoosterX5);
	}

	[Fact]
	public void DoubleSaleDoublesWhatThePurchaseGives()
	{
		// The doublesale offer is made to end two hours after the server's clock before login, so
		// the login picks it up.
		Server.Offers["doublesale"] = Server.Now.AddHours(2);
		GameServer.Player player = LogInAsGuest();
		Assert.True(OffersManager.DoubleSaleActive);
		BillingPays();
		Buy("TabGemsClick", "Gems50");
		// Gems50 gives 10 gems, doubled to 20, on top of the starting 10, and the server holds the
		// same count.
		Assert.Equal(10 + 2 * 10, UserData.Gems);
		Assert.Equal(UserData.Gems, player.Gems);
	}

	[Fact]
	public void LockedSlotShowsTheShowcasePricesAndBuyingItUnlocksIt()
	{
		GameServer.Player player = LogInAsGuest();
		// west is locked at this level, and its popup shows both access prices and the level that
		// opens it.
		Do("click LobbyGui.TryItClick west");
		Assert.Contains("[label] SimpleAccessPrice: $1.79", Screen);
		Assert.Contains("[label] LifetimeAccessPrice: $6.99", Screen);
		Assert.Contains("[label] Message: This slot opens at level 6", Screen);
		Do("click UnlockSlotPopup.SimpleAccessButton");
		// Without billing, simple access cancels purchase slot_4_24h; after the popup is hidden,
		// lifetime access with billing adds slot 4 on both sides and closes the unlock popup.
		Assert.Contains("[billing] purchase slot_4_24h: cancelled", Screen);
		Assert.Empty(Server.Requests.Named("shop/payment"));
		Do("click PurchaseCancelledPopup.Hide");
		Do("wait 1");
		BillingPays();
		Do("click LobbyGui.TryItClick west");
		Do("click UnlockSlotPopup.LifetimeAccessButton");
		Do("wait 2");
		Assert.Contains(4, UserData.PreviousSlots);
		Assert.Contains(4, player.BoughtSlots);
		Assert.Null(Live<UnlockSlotPopup>());
	}

	[Fact]
	public void SaleOfferShowsItsPopupAndTabWithTheCountdownAndLeadsToTheShop()
	{
		Server.Offers["newcomer"] = Server.Now.AddHours(2);
		LogInAsGuest();
		Do("wait 2");
		Assert.Equal("sale_newcomer", OffersManager.ActiveSaleName);
		Assert.Contains("[label] Price: $4.99", Screen);
		// Either 02:00:00 or any second of 01:59 is accepted, since the countdown may tick during
		// login.
		Assert.Matches(@"\[label\] CanvasTimer: (01:59:\d\d|02:00:00)", Screen);
		Assert.Matches(@"\[label\] sale_newcomer_tabTimer: (01:59:\d\d|02:00:00)", Screen);
		Assert.NotNull(GameObject.FindWithTag("TopPanel").GetComponentInChildren<SalesTimer>());
		Do("click SalesPopup.Hide");
		Do("wait 1");
		Assert.Null(Live<SalesPopup>());
		// A sale event without a sale name shows nothing and leaves no popup counted as shown.
		LobbyGui.Instance.VisualEventsQueue.AddEvent(new CommonSalePopupEvent());
		Do("wait 1");
		// The empty sale event must not leave PopupsManager counting a popup as shown.
		Assert.False(PopupsManager.IsPopupShown);
		Do("click SalesTimer.ShowPromotion");
		Do("click SalesPopup.LoadShopButton");
		Do("wait 2");
		// Opening the shop from the sale asks for the showcase once and shows the first offer
		// element.
		Assert.Single(Server.Requests.Named("shop/showcase"));
		Assert.True(Shop.Instance.OfferElements[0].activeSelf);
	}

	[Fact]
	public void HiddenDoubleSaleOpensAgainFromTheOffersTabInTheLobbyAndInASlot()
	{
		Server.Offers["doublesale"] = Server.Now.AddHours(2);
		LogInAsGuest();
		Do("click SalesPopup.Hide");
		Do("wait 1");
		Assert.Null(Live<SalesPopup>());
		Do("tap sale_doublesale_tab(Clone)");
		Assert.NotNull(Live<SalesPopup>());
		Do("click SalesPopup.Hide");
		Do("wait 1");
		// Slot 1 is marked loaded before farraoh is tapped, as in the other slot tests here.
		UserData.LoadedSlots.Add(1);
		Do("tap farraoh");
		Do("wait 6");
		// Only the screen text after the slot's scene line is searched, so the timer that matches
		// is the slot's tab and not the lobby's.
		int lobbyEnd = Screen.IndexOf("[scene] farraoh");
		Assert.Matches(@"\[label\] sale_doublesale_tabTimer: 01:59:\d\d", Screen.Substring(lobbyEnd));
		Assert.Null(Live<SalesPopup>());
		Do("tap sale_doublesale_tab(Clone)");
		Assert.NotNull(Live<SalesPopup>());
	}

	[Fact]
	public void PiratesSaleShowsItsPriceAndItsOfferBuysProduct101()
	{
		Server.Offers["pirates"] = Server.Now.AddHours(2);
		LogInAsGuest();
		Assert.Equal("sale_pirates", OffersManager.ActiveSaleName);
		Assert.Contains("[label] Price: $4.99", Screen);
		// The pirates offer buys product 101; billing is not on, so the purchase is cancelled.
		Do("click SalesPopup.PiratesSpecialOffer");
		Do("wait 2");
		Assert.Contains("[billing] purchase 101: cancelled", Screen);
		Assert.NotNull(Live<PurchaseCancelledPopup>());
	}

	[Fact]
	public void NewcomerPurchaseIsDoubled()
	{
		Server.Offers["newcomer"] = Server.Now.AddHours(2);
		GameServer.Player player = LogInAsGuest();
		Do("click SalesPopup.Hide");
		BillingPays();
		Buy("TabCoinsClick", "Coins24");
		// The newcomer offer makes IsBuyWhenNewkommerActive true, and Coins24's 20,000 is doubled
		// onto the 50,000 start.
		Assert.True(ShowcaseManager.IsBuyWhenNewkommerActive);
		Assert.Equal(50000 + 2 * 20000, UserData.Balance);
		Assert.Equal(UserData.Balance, player.Balance);
	}

	[Fact]
	public void OfferEndingStopsTheCountdownAndHidesTabAndPopup()
	{
		// The offer ends 30 seconds after the server's clock, so a 30-second wait reaches the end
		// of the countdown.
		Server.Offers["gems"] = Server.Now.AddSeconds(30);
		LogInAsGuest();
		SalesTimer tab = GameObject.FindWithTag("TopPanel").GetComponentInChildren<SalesTimer>();
		Assert.True(Live<SalesPopup>().gameObject.activeSelf);
		Do("wait 30");
		Assert.Equal("Ended!", OffersManager.TimeLeft());
		Assert.Equal("00:00:00", tab.Timer.text);
		Assert.False(tab.gameObject.activeSelf);
		Assert.Null(Live<SalesPopup>());
		Assert.False(PopupsManager.IsPopupShown);
	}

	[Fact]
	public void OfferTimeLeftCountsHoursPastADay()
	{
		// The end time is 1 day, 2 hours, 30 minutes and 5 seconds after the stamp and shows as 26
		// hours; an end equal to now reads Ended!, unparsable text gives timer error, and empty
		// text gives empty.
		UserData.CurrentTimeStamp = (int)(new DateTime(2026, 3, 1, 12, 0, 0) - new DateTime(1970, 1, 1)).TotalSeconds;
		OffersManager.SaleTTE = "2026-03-02 14:30:05";
		Assert.Equal("26:30:05", OffersManager.TimeLeft());
		OffersManager.SaleTTE = "2026-03-01 12:00:00";
		Assert.Equal("Ended!", OffersManager.TimeLeft());
		OffersManager.SaleTTE = "soon";
		Assert.Equal("timer error", OffersManager.TimeLeft());
		OffersManager.SaleTTE = string.Empty;
		Assert.Equal(string.Empty, OffersManager.TimeLeft());
	}

	[Fact]
	public void NotEnoughCoinsForTheBetLowersItOrLeadsToTheShop()
	{
		// A starting balance of 90 is below the total bet the slot opens with, so the spin shows
		// Not enough coins and sends no spin request.
		Server.Players.StartBalance = 90;
		LogInAsGuest();
		UserData.LoadedSlots.Add(1);
		Do("tap farraoh");
		Do("wait 6");
		Do("tap GUI_Spin");
		Assert.Contains("[label] Title: Not enough coins", Screen);
		Assert.Empty(Server.Requests.Named("spin"));
		Do("click NoEnoughCoinsPopups.LowerBetButton");
		Do("wait 1");
		Assert.Null(Live<NoEnoughCoinsPopups>());
		// Lowering the bet leaves a total of 90 over 18 lines, exactly the balance.
		Assert.Equal(90, UserData.TotalBet);
		Assert.Equal(18, UserData.Lines);
		// Fixed reels are queued for the next spin; the balance of 0 asserted after it shows that
		// spin paid nothing.
		Server.NextReels.Enqueue(new[] { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 1, 2, 3 } });
		Do("tap GUI_Spin");
		Do("wait 8");
		Assert.Equal("18", Server.Requests.Last("spin")["lines"]);
		Assert.Equal(0, UserData.Balance);
		Do("tap GUI_Spin");
		Do("click NoEnoughCoinsPopups.BuyButton");
		Do("wait 2");
		// Billing is switched on only after the shop opens, and still before the buy.
		BillingPays();
		Do("click Shop.BuyItem Coins24");
		Do("wait 2");
		// Coins24 credits 20,000 onto the empty balance, and the slot's label shows it with
		// grouping.
		Assert.Equal(20000, UserData.Balance);
		Assert.Contains("[label] GUI_BalanceLabel: 20,000", Screen);
	}

	[Fact]
	public void NeedMoreGemsLeadsToTheShopsGemsTab()
	{
		LogInAsGuest();
		bool started = false, finished = false;
		// The two callbacks record that the popup started and that it finished; the finish comes
		// with the Buy button, which leads to the gems tab.
		PopupsManager.ShowNeedMoreGemsPopup(() => started = true, () => finished = true);
		Do("wait 1");
		Assert.True(started);
		Assert.Contains("[label] Title: Need more gems", Screen);
		Do("click NeedMoreGems.BuyButton");
		Do("wait 2");
		Assert.True(finished);
		Assert.Null(Live<NeedMoreGems>());
		Assert.True(Shop.Instance.Tabs[4].activeSelf);
	}

	[Fact]
	public void FreeTabRateAsksForTheRatingAndSavesItRated()
	{
		LogInAsGuest();
		Do("click LobbyGui.LobbyShopClick");
		Do("wait 2");
		Do("click Shop.TabFreeClick");
		Do("click Shop.FreeRateUsClick");
		Assert.Contains("[popup] Rate us: Rate our app!", Screen);
		// AppRated is reset in memory and then reloaded, so a true value shows it was saved, not
		// only set.
		UserData.AppRated = false;
		UserData.LoadUserData();
		Assert.True(UserData.AppRated);
	}

	[Fact]
	public void AfterAPaidPurchaseInASlotTheLobbyLoadsTheNewStatus()
	{
		LogInAsGuest();
		UserData.LoadedSlots.Add(1);
		Do("tap farraoh");
		Do("wait 6");
		Do("click SlotGui.ShopCoinsClick");
		Do("wait 2");
		BillingPays();
		Do("click Shop.BuyItem Coins25");
		Do("wait 2");
		Do("click SlotGui.BackToLobbyClick");
		Do("wait 4");
		Assert.Equal("Lobby", Application.loadedLevelName);
		// 110,000 is the 50,000 start plus product 25's 60,000, shown once the lobby loads the new
		// status.
		Assert.Contains("[label] CoinsLabel: 110,000", Screen);
	}
}
