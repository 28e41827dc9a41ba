// The lobby's features: language, the lobby itself, download, opening a slot, hourly bonus, daily wheel, achievements,
// the Options popup, free slots, the lobby's level cheat and deleting the save; and the rules they rest on (tile states, bonus timer, wheel lookup, setLocale).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
	private static T Live<T>() where T : Component
	{
		// Returns the first component whose object is active, or null if there is none, so a test
		// can assert that a popup has closed.
		return (T)Engine.FindComponents(typeof(T)).FirstOrDefault(c => c.gameObject.activeInHierarchy);
	}

	private LobbyLevelStateManager.LobbyLevelStates Tile(int slotId)
	{
		// Slot ids start at 1 while Levels is zero-based.
		return Lobby.Instance.Levels[slotId - 1].StateManager.LobbyLevelState;
	}

	[Fact]
	public void LanguagePickedOnTheLoginPageIsSentKeptAndShownInTheLobby()
	{
		Launch();
		Do("click LoginPage.SelectLanguageButtonClick");
		Do("wait 1");
		// Index 1 selects French, as the labels and the "fre" locale show.
		Do("click SelectLanguagePopup.SelectLanguage 1");
		Assert.Contains("[label] Guest: Jouer en invité", Screen);
		Do("tap GuestButton");
		Do("wait 8");
		Assert.Equal("fre", Server.Requests.Last("login/init")["locale"]);
		// The picked language is saved to Language.dat in the data folder.
		Assert.Equal("fre", File.ReadAllText(Path.Combine(DataPath, "Language.dat")));
		Assert.Contains("[label] FreeCoins: Pièces gratuites", Screen);
		// French formatting uses a no-break space as the thousands separator.
		Assert.Contains("[label] CoinsLabel: 50\u00a0000", Screen);
	}

	[Fact]
	public void LanguagePickedFromOptionsSwitchesTheLobbyLabels()
	{
		LogInAsGuest();
		Do("click LobbyGui.LobbyOptionsClick");
		Do("tap LanguageSwitchButton");
		Do("wait 1");
		Do("click SelectLanguagePopup.SelectLanguage 1");
		Do("wait 1");
		Assert.Equal(Language.Fre, LocalizationSettings.CurrentLanguage.Language);
		Assert.Contains("[label] CollectNow: Récupérer", Screen);
		Assert.Null(Live<SelectLanguagePopup>());
	}

	[Fact]
	public void LobbyStartSendsTheLocaleOnceOutsideTheLoginPageFlow()
	{
		GameServer.Player player = LogInAsGuest();
		// The login-page flow sends no setLocale.
		Assert.Empty(Server.Requests.Named("user/setLocale"));
		LocalizationSettings.CurrentLanguage = LocalizationSettings.FindByLanguage(Language.Ger);
		LocalizationSettings.SaveLanguage();
		// Clearing this flag makes the lobby start as it does outside the login-page flow.
		UserData.IsLoginPagePresent = false;
		Engine.LoadScene("Lobby");
		Do("wait 2");
		Assert.Equal("ger", player.Locale);
		Engine.LoadScene("Lobby");
		Do("wait 2");
		// The second lobby load sends no second setLocale.
		Assert.Single(Server.Requests.Named("user/setLocale"));
	}

	[Fact]
	public void LobbyShowsTilesBySlotsAndLevelTheActiveSaleTabAndTheBonusTimer()
	{
		// The newcomer offer runs two more hours, which makes it the active sale.
		Server.Offers["newcomer"] = DateTime.UtcNow.AddHours(2);
		LogInAsGuest();
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Download, Tile(1));
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Lock, Tile(2));
		Assert.Contains("[label] LockStateLevel: 24", Screen);
		Assert.Equal("sale_newcomer", OffersManager.ActiveSaleName);
		Assert.Contains(Server.Requests, r => r.Path.EndsWith("popups/sale_newcomer"));
		Assert.Equal("sale_newcomer_tab(Clone)", GameObject.FindWithTag("TopPanel").transform.GetChild(0).name);
		Assert.Equal(new[] { "sale_newcomer" }, Lobby.Instance.AllSales.Where(t => t.activeSelf).Select(t => t.GetComponent<SalesTimer>().TimerFor));
		Assert.Contains("[label] TimeRemaining: 00:00:00", Screen);
	}

	[Fact]
	public void TileStateRules()
	{
		LogInAsGuest();
		// InitGUI redraws the tiles from these lists. Slot 1 is listed but not loaded, so it shows
		// Download; 2 and 5 are loaded, so they show Play; 3 is in neither list, so it shows Lock.
		UserData.PreviousSlots = new System.Collections.Generic.List<int> { 1, 2 };
		UserData.TmpSlots = new System.Collections.Generic.List<int> { 5 };
		UserData.LoadedSlots = new System.Collections.Generic.List<int> { 2, 5 };
		Lobby.Instance.InitGUI();
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Download, Tile(1));
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Play, Tile(2));
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Lock, Tile(3));
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Play, Tile(5));
		// Levels[2] is slot 3.
		Assert.True(Lobby.Instance.Levels[2].LockState);

		// Free-slots promotion: slots 1-11 open (the first always playable), the last two stay locked.
		OffersManager.AllSlotsOpen = true;
		Lobby.Instance.InitGUI();
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Play, Tile(1));
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Download, Tile(11));
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Lock, Tile(12));
		OffersManager.AllSlotsOpen = false;
	}

	[Fact]
	public void DownloadingASlotFetchesItsInfoAndBundlesAndKeepsIt()
	{
		LogInAsGuest();
		Do("tap farraoh");
		Do("wait 1");
		Assert.Contains("[label] DownloadQuestion: Download?", Screen);
		// Exactly one download popup is open.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<DownloadPopup>());
		Do("click DownloadPopup.DownloadButton");
		Do("wait 3");
		// The download fetches the slot's info file and its bundles, including the third bonus
		// stage's bundle.
		Assert.Contains(Server.Requests, r => r.Path.EndsWith("farraoh/SlotInfo.json"));
		Assert.Contains(Server.Requests, r => r.Path.EndsWith("farraoh/farraoh_bonus_game_3.unity3d"));
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Play, Tile(1));
		// Clearing the list and reloading shows that slot 1 was saved to disk, not just held in
		// memory.
		UserData.LoadedSlots.Clear();
		UserData.LoadUserData();
		Assert.Contains(1, UserData.LoadedSlots);
	}

	[Fact]
	public void PlayingADownloadedSlotGoesThroughThePreloaderIntoItsScene()
	{
		LogInAsGuest();
		Do("tap farraoh");
		Do("click DownloadPopup.DownloadButton");
		Do("wait 3");
		Do("tap farraoh");
		Do("wait 5");
		// Playing fetches the preloader's bundle before the slot scene loads.
		Assert.Contains(Server.Requests, r => r.Path.EndsWith("preloaders/farraoh_preloader_asset.unity3d"));
		Assert.Contains("[scene] PreloaderPage", Screen);
		Assert.Equal("farraoh", Application.loadedLevelName);
	}

	[Fact]
	public void FirstLaunchOpensTheSlotTheVersionFileNames()
	{
		// FirstSlot 2 opens dinner, and slot id 3 is then listed as loaded, as the asserts show.
		Server.FirstSlot = 2;
		LogInAsGuest();
		Assert.Equal("dinner", Application.loadedLevelName);
		Assert.True(UserData.NotFirstLoad);
		Assert.Contains(3, UserData.LoadedSlots);
	}

	[Fact]
	public void HourlyBonusCreditsTheServersCoinsAndRestartsTheTimer()
	{
		GameServer.Player player = LogInAsGuest();
		Do("tap CollectNow");
		Do("wait 3");
		// The 50,000 starting balance plus the 1,100 bonus gives 51,100.
		Assert.Contains("[label] CoinsCollectedAddition: +1100", Screen);
		Assert.Equal(player.Balance, UserData.Balance);
		Assert.Equal(51100, UserData.Balance);
		// The timer restarts at one hour, allowing up to ten seconds for the waits.
		Assert.InRange(UserData.BonusTimer, 3590, 3600);
		Do("tap CollectNow");
		Do("wait 1");
		// The second tap sends no request, so getPeriodic is called only once.
		Assert.Single(Server.Requests.Named("bonus/getPeriodic"));
	}

	[Fact]
	public void BonusTimerCountsDownAndMakesTheBonusCollectable()
	{
		LogInAsGuest();
		// Two seconds are left on the timer.
		UserData.BonusTimer = 2;
		Do("wait 1.5");
		// After 1.5 s, one second remains and the bonus is not yet collectable.
		Assert.False(Live<TimeBonus>().CollectNow.activeSelf);
		Assert.Contains("[label] TimeRemaining: 00:00:01", Screen);
		Do("wait 2");
		// By 3.5 s the timer has reached 0 and stays there.
		Assert.Equal(0, UserData.BonusTimer);
		Assert.True(Live<TimeBonus>().CollectNow.activeSelf);
	}

	[Fact]
	public void DailyWheelStopsOnTheWonValueAndCreditsTheStreak()
	{
		// A new player now lands on the wheel right after login.
		Server.DailyReadyForNewPlayers = true;
		GameServer.Player player = LogInAsGuest();
		Assert.Equal("WheelOfFortune", Application.loadedLevelName);
		Do("click DailyBonusController.SpinButtonClick");
		Do("wait 22");
		JObject data = (JObject)JObject.Parse(Server.Requests.Last("bonus/daily").Reply)["data"];
		int win = (int)data["win"];
		Wheel wheel = DailyBonusController.Instance.Wheel;
		float angle = wheel.transform.eulerAngles.z;
		// Finds the one sector whose angle is within 1 degree of the stopped wheel. DeltaAngle
		// handles the wrap past 360, and Single fails if no sector or more than one matches.
		int sector = Enumerable.Range(0, wheel.SectorAngles.Length).Single(i => Mathf.Abs(Mathf.DeltaAngle(wheel.SectorAngles[i], angle)) < 1f);
		Assert.Equal(win.ToString(), wheel.WheelWinPositions[sector].text);
		Assert.Equal(500, (int)data["consecutive_win"]);
		// The total is the wheel win plus the 500 streak bonus.
		Assert.Contains("[label] TotalBonus: " + (win + 500).ToString("N0"), Screen);
		Assert.Equal(player.Balance, UserData.Balance);
		Assert.Equal(0, DailyBonusController.DayNumber);
		Do("click DailyBonusController.CloseButtonClick");
		Do("wait 4");
		Assert.Contains("[label] CoinsLabel: " + player.Balance.ToString("N0"), Screen);
	}

	[Fact]
	public void PaidWheelSpinsSpendGemsAndTooFewOpenNeedMoreGems()
	{
		GameServer.Player player = LogInAsGuest();
		Do("tap DailyBonusButton");
		Do("wait 3");
		Do("click DailyBonusController.Paidx3SpinButtonClick");
		Do("wait 16");
		Assert.Equal("10002", Server.Requests.Last("shop/change")["product_id"]);
		// The paid x3 spin took the guest's gems from 10 down to 5.
		Assert.Equal(5, UserData.Gems);
		Do("click DailyBonusController.SelectPaidWheelSpinButtonClick");
		Do("wait 1");
		Do("click DailyBonusController.PaidSpinButtonClick");
		Do("wait 16");
		// A single paid spin then costs 2: from 5 down to 3.
		Assert.Equal(3, UserData.Gems);
		Assert.Equal(player.Gems, UserData.Gems);
		Assert.Equal(player.Balance, UserData.Balance);
		Assert.Equal(2, Server.Requests.Named("bonus/daily").Count);
		Do("click DailyBonusController.Paidx3SpinButtonClick");
		Do("wait 1");
		// With 3 gems, the x3 spin opens NeedMoreGems and sends no third shop/change.
		Assert.NotNull(Live<NeedMoreGems>());
		Assert.Equal(2, Server.Requests.Named("shop/change").Count);
	}

	[Fact]
	public void WheelLooksUpTheSectorByItsLabelAfterTheStartAngle()
	{
		Server.DailyReadyForNewPlayers = true;
		LogInAsGuest();
		DailyBonusController daily = DailyBonusController.Instance;
		// Starting the wheel at sector 0 gives the lookup a known start angle.
		daily.Wheel.StartAngle = daily.Wheel.SectorAngles[0];
		JSONNodeResult(daily, 3000);
		// 3000 is on sectors 2 and 10; the last one past the start angle wins.
		Assert.Equal(10, (int)typeof(DailyBonusController).GetField("_targetIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(daily));
		// No sector shows 4000, so the lookup throws.
		Assert.Throws<IndexOutOfRangeException>(() => JSONNodeResult(daily, 4000));
	}

	private static void JSONNodeResult(DailyBonusController daily, int win)
	{
		// The smallest reply ResultProcesser reads: the win, the daily time_left and the
		// consecutive number.
		daily.ResultProcesser(SimpleJSON.JSON.Parse("{\"data\":{\"win\":" + win + ",\"user_status\":{\"bonuses\":{\"daily\":{\"time_left\":100},\"consecutive\":{\"number\":1}}}}}"));
	}

	[Fact]
	public void AchievementsListShowsTheServersProgress()
	{
		GameServer.Player player = LogInAsGuest();
		// As in a new process, AchievementsManager finds its popups container on first use.
		typeof(AchievementsManager).TypeInitializer.Invoke(null, null);
		// Counter 1 belongs to the second achievement, which shows as Name2 and
		// AchievementsItems[1].
		player.AchievementCounters[1] = 150;
		Do("tap AchievementsButton");
		Do("wait 2");
		// Substring(4) drops the leading "api/".
		Assert.Equal("user/achievments", Server.Requests.Last().Path.Substring(4));
		Assert.Contains("[label] Name2: Spinner", Screen);
		Assert.Contains("[label] Progress2: 150/1,000", Screen);
		Assert.Contains("[label] Reward2: 1,000", Screen);
		AchievementsListItem spinner = Live<AchievementsList>().AchievementsItems[1];
		// 150 out of 1,000 earns only the first star.
		Assert.True(spinner.Stars[0].gameObject.activeSelf);
		Assert.False(spinner.Stars[1].gameObject.activeSelf);
	}

	[Fact]
	public void SoundAndMusicTogglesAreSavedAndReadBack()
	{
		LogInAsGuest();
		Do("click LobbyGui.LobbyOptionsClick");
		Do("tap SoundToggle");
		Do("tap MusicToggle");
		Do("tap PushToggle");
		Assert.True(AudioListener.pause);
		Assert.True(UserData.PushNotifOn);
		Do("tap CloseButton");
		Do("wait 1");
		// These are set back to true in memory, so reopening Options must read the saved off
		// values.
		UserData.SoundOn = true;
		UserData.MusicOn = true;
		Do("click LobbyGui.LobbyOptionsClick");
		Do("wait 1");
		Assert.False(UserData.SoundOn);
		Assert.False(UserData.MusicOn);
		Assert.True(Live<OptionsGui>().OffBtn.activeSelf);
	}

	[Fact]
	public void AboutTermsPrivacyAndSupportOpenTheirPages()
	{
		LogInAsGuest();
		Do("click LobbyGui.LobbyOptionsClick");
		Do("tap AboutButton");
		Assert.Contains("[label] Myid: My ID:" + UserData.Uid, Screen);
		Do("click AboutPopup.PrivacyButton");
		Do("click AboutPopup.Hide");
		Do("wait 1");
		Do("tap TermsButton");
		Do("tap SupportButton");
		Assert.Contains("[url] http://slots.example/Privacy.html", Screen);
		Assert.Contains("[url] https://slots.example/Terms.html", Screen);
		Assert.Contains("[url] mailto:support@slots.example?subject=Bug%20report%20from%20user%20" + UserData.Uid, Screen);
	}

	[Fact]
	public void ShareBySmsEmailAndTwitter()
	{
		LogInAsGuest();
		Do("click LobbyGui.LobbyOptionsClick");
		Do("tap SmsButton");
		Do("tap EmailButton");
		Do("tap TwitterButton");
		Assert.Contains("[url] sms:?body=Hello%21Please%20check%20out", Screen);
		Assert.Contains("[url] mailto:?subject=Come%20play%20with%20me", Screen);
		Assert.Contains("[popup] Twitter: Hello!Please check out", Screen);
	}

	[Fact]
	public void RatingTheAppIsSavedAndGreysTheButton()
	{
		LogInAsGuest();
		Do("click LobbyGui.LobbyOptionsClick");
		Do("tap RateUsButton");
		Assert.Contains("[popup] Rate us: Rate our app!", Screen);
		// After rating, the Rate us button is greyed out.
		Assert.False(Live<OptionsGui>().RateUsBtn.GetComponent<UnityEngine.UI.Button>().interactable);
		Do("tap CloseButton");
		Do("wait 1");
		// The flag is cleared in memory; LoadUserData must restore true from the save.
		UserData.AppRated = false;
		UserData.LoadUserData();
		Assert.True(UserData.AppRated);
	}

	[Fact]
	public void RestorePurchasesAsksTheStore()
	{
		LogInAsGuest();
		Do("click LobbyGui.LobbyOptionsClick");
		Do("tap RestoreButton");
		Assert.Contains("[billing] restore purchases", Screen);
	}

	[Fact]
	public void FreeSlotsOpenEveryTileUntilTheTimeIsOver()
	{
		// Free slots end 12 seconds after this line, so the 12-second download wait runs past the
		// deadline.
		Server.AllSlotsFinish = DateTime.UtcNow.AddSeconds(12);
		LogInAsGuest();
		Assert.True(OffersManager.AllSlotsOpen);
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Download, Tile(2));
		Assert.Contains("[label] AllSlotsOpen: All slots are open!", Screen);
		Do("click FreeSlotsPopup.PlayButton");
		Do("tap odissey");
		Do("click DownloadPopup.DownloadButton");
		Do("wait 12");
		Do("tap odissey");
		Do("wait 1");
		Assert.Contains("[label] Message: The free slots time is over.", Screen);
		// Once the promotion ends, the flag is cleared and the cached status is dropped.
		Assert.False(OffersManager.AllSlotsOpen);
		Assert.Null(UserData.LastUserStatus);
		Do("click FreeSlotsTimeOverPopup.Hide");
		Do("wait 3");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void FreeSlotsEndInASlotGoesBackToTheLobby()
	{
		// Here the deadline passes while the player is in the slot, and the spin press shows the
		// time-over message.
		Server.AllSlotsFinish = DateTime.UtcNow.AddSeconds(12);
		LogInAsGuest();
		Do("click FreeSlotsPopup.PlayButton");
		Do("tap odissey");
		Do("click DownloadPopup.DownloadButton");
		Do("wait 2");
		Do("tap odissey");
		Do("wait 6");
		Do("click SlotGui.OnSpinButtonPress");
		Do("wait 1");
		Assert.Contains("[label] Message: The free slots time is over.", Screen);
		Do("click FreeSlotsTimeOverPopup.Hide");
		Do("wait 4");
		Assert.Equal("Lobby", Application.loadedLevelName);
		// Returning to the lobby sends exactly one user/status.
		Assert.Single(Server.Requests.Named("user/status"));
	}

	[Fact]
	public void GermanPickedOnTheLoginPageShowsGermanLobbyLabels()
	{
		Launch();
		Do("click LoginPage.SelectLanguageButtonClick");
		Do("wait 1");
		// Index 2 selects German.
		Do("click SelectLanguagePopup.SelectLanguage 2");
		Assert.Contains("[label] Guest: Als Gast spielen", Screen);
		Do("click LoginPage.GuestButtonClick");
		Do("wait 8");
		Assert.Contains("[label] FreeCoins: Gratis-Münzen", Screen);
		Assert.Contains("[label] DailyBonus: Tagesbonus", Screen);
		Assert.Contains("[label] Sale[0]: Angebot", Screen);
	}

	[Fact]
	public void CheatLevelRaisesTheLevelAndOpensTheNextSlotInTheLobby()
	{
		GameServer.Player player = LogInAsGuest();
		Do("click LobbyGui.CheatLevelClick");
		Do("wait 3");
		Assert.EndsWith("[label] LevelTag: 2", Screen.Trim());
		Assert.Contains("[label] PointsLabel: " + player.Points + "/" + player.NextLevelPoints, Screen);
		// Level 2 adds slot 2 to slot 1.
		Assert.Equal(new[] { 1, 2 }, UserData.Slots);
		Assert.Equal(LobbyLevelStateManager.LobbyLevelStates.Download, Tile(2));
	}

	[Fact]
	public void DeletedSaveLeavesTheNextStartOnTheLoginButtons()
	{
		LogInAsGuest();
		Do("click LobbyGui.DeleteSaveClick");
		// The save file playerData.dat is gone from the data folder.
		Assert.False(File.Exists(Path.Combine(DataPath, "playerData.dat")));
		Launch();
		Do("wait 8");
		// Only the first login's init was sent: the relaunch without a save sends none and stays
		// on the login page.
		Assert.Single(Server.Requests.Named("login/init"));
		Assert.Equal("LoginPage", Application.loadedLevelName);
	}
}
