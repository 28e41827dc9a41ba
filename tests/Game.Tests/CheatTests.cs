// Developer cheats, and the legacy and test screens.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CheatTests : GameTest
{
	private static T Live<T>() where T : Component
	{
		// Single throws when no instance is live or when more than one is, so a duplicate in the
		// scene fails the test.
		return Engine.FindComponents(typeof(T)).Cast<T>().Single();
	}

	[Fact]
	public void LobbyCheatsChangeTheServersPlayerAndTheLabels()
	{
		GameServer.Player player = LogInAsGuest();
		Do("click LobbyGui.AddCoins");
		Do("click LobbyGui.AddGems");
		Do("click LobbyGui.AddBoosters");
		Do("click LobbyGui.CheatLevelClick");
		// Each click sends one cheat; the wait lets the replies and the status refresh that
		// follows them arrive.
		Do("wait 3");
		Assert.Contains("[label] CoinsLabel: 1,050,000", Screen);
		Assert.Contains("[label] GemsLabel: 1,010", Screen);
		Assert.Equal(48, UserData.BoostersTotal);
		Assert.Equal(2, player.Level);
		// The last request is a user/status refresh, sent after the cheats.
		Assert.Equal("api/user/status", Server.Requests.Last().Path);
	}

	[Fact]
	public void LobbyCheatFailureAddsNothing()
	{
		LogInAsGuest();
		// From here every cheat/index request fails with this message.
		Server.Fail("cheat/index", "no cheats");
		Do("click LobbyGui.AddGems");
		Do("wait 2");
		// Gems stay at the guest's starting 10.
		Assert.Equal(10, UserData.Gems);
		Assert.Contains("[error] Request error message: no cheats", Screen);
		Assert.Contains("[label] Title: Something went wrong", Screen);
	}

	[Fact]
	public void TestButtonsShowTheLanguageForgetThePrefsAndOpenTheTestScreen()
	{
		LogInAsGuest();
		Do("click LobbyGui.DetectLanguage");
		Assert.Contains("[label] DetectedLanguage: English", Screen);
		// The first lobby entry sets this key, and ClearPlayerPrefs removes it.
		Assert.True(PlayerPrefs.HasKey("awsmobile_lobbyfirstenter"));
		Do("click LobbyGui.ClearPlayerPrefs");
		Assert.False(PlayerPrefs.HasKey("awsmobile_lobbyfirstenter"));
		Do("click LobbyGui.TestPopup");
		Assert.Equal("UM_NotificationsExample", Application.loadedLevelName);
	}

	[Fact]
	public void LegacyLobbyShowsTheStatusLevelsUpAndOpensItsStages()
	{
		GameServer.Player player = LogInAsGuest();
		// The legacy lobby prints the balance without thousands separators: 50000.
		Do("click Application.LoadLevel " + Scenes.LegacyLobbyScene);
		Do("wait 2");
		Assert.Contains("[label] CoinsLabel: 50000", Screen);
		// Before the cheat, level one's first child is hidden and slot two's button cannot be
		// clicked.
		Assert.False(GameObject.Find("Level1").transform.GetChild(0).gameObject.activeSelf);
		Assert.False(GameObject.Find("Level2").GetComponent<Button>().interactable);
		Do("tap CheatLevel");
		Do("wait 2");
		Assert.Equal(2, player.Level);
		// EndsWith on the trimmed output means LevelTag's latest print shows level 2.
		Assert.EndsWith("[label] LevelTag: 2", Screen.Trim());
		Assert.True(GameObject.Find("Level2").GetComponent<Button>().interactable);
		Do("tap Level2");
		Do("wait 1");
		Assert.Equal("Odissey", Application.loadedLevelName);
		Assert.Equal(25, UserData.Lines);
	}

	[Fact]
	public void DemoBonusPickSpinsOnceAndCheatsTheBonusGame()
	{
		GameServer.Player player = LogInAsGuest();
		Do("click Application.LoadLevel Main_scene_new");
		Do("wait 2");
		// The demo scene spins once with one line, then turns on the forced bonus game on the
		// server.
		Assert.Equal("1", Server.Requests.Last("spin")["lines"]);
		Assert.Equal("api/cheat/enableBonusGame", Server.Requests.Last().Path);
		Assert.True(player.ForceBonus);
		Do("click touchDetectBonus.proceedNextLevel");
		Assert.True(GameObject.Find("CollectButton").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void IosPurchaseTestRegistersItsProductsAndBuysThem()
	{
		LogInAsGuest();
		Do("click LobbyGui.TestPopup");
		Do("wait 1");
		Assert.Equal(24, ISN_Singleton<IOSInAppPurchaseManager>.instance.products.Count);
		Do("click iosNativeTest.buy1mil");
		Assert.Contains("[billing] purchase SLVdemo.coins1500000: cancelled", Screen);
		Do("click iosNativeTest.iosTest2");
		// The expected text is built from GameCenterManager.Player's alias, display name and id.
		Assert.Contains("[label] iosOUT: alias: " + GameCenterManager.Player.Alias + " DisplayName:" + GameCenterManager.Player.DisplayName + " ID: " + GameCenterManager.Player.Id, Screen);
	}

	[Fact]
	public void FacebookStatusTrackerShowsTheIdsEvery120Frames()
	{
		LogInAsGuest();
		Do("click LobbyGui.TestPopup");
		Do("wait 7");
		Assert.Contains("[label] FBinitstatus: false", Screen);
		Assert.Contains("[label] CurrentlyusedID: " + UserData.Uid, Screen);
	}

	[Fact]
	public void PlaytableButtonsSetTheCameraEffectsAndCloseIt()
	{
		// The scene is loaded directly, without a login.
		Engine.LoadScene("Lobby3Dtest");
		Do("click playtableMenu.DLAA");
		Do("click playtableMenu.MotionBlurOn");
		Assert.Equal(AA.AAMode.DLAA, GameObject.Find("VectorCam").GetComponent<AA>().mode);
		Assert.True(GameObject.Find("Camera").GetComponent<IndieEffects>().motionBlur);
		Do("click playtableMenu.backButton");
		Assert.Null(GameObject.Find("UI Root_Playtable"));
	}

	[Fact]
	public void WebSwitcherHidesFullscreenTogglesItAndOpensTheMobilePopup()
	{
		LogInAsGuest();
		WebUIChanger web = Live<WebUIChanger>();
		Assert.False(web.FullScreenBtn.activeSelf);
		// Whatever the starting state, one click flips fullscreen and a second click restores it.
		bool before = UnityEngine.Screen.fullScreen;
		Do("click WebUIChanger.GoFullscreen FullscreenArrows");
		Assert.NotEqual(before, UnityEngine.Screen.fullScreen);
		// The arrows show shrink after entering fullscreen and expand after leaving it.
		Assert.Same(before ? web.FullscreenExpand : web.FullscreenShrink, web.FullscreenArrowsImage.sprite);
		Assert.Contains("[js] ", Screen);
		Do("click WebUIChanger.GoFullscreen FullscreenArrows");
		Assert.Equal(before, UnityEngine.Screen.fullScreen);
		Do("click WebUIChanger.MobileButtonClick");
		Assert.True(PopupsManager.IsPopupShown);
	}

	/// <summary>Opens the slot as its scene loads; the next spins' reels win nothing but what a cheat forces.</summary>
	private void Open(string slot)
	{
		// The server's other draws (a slot's chance features) come from a fixed seed.
		Server.Random = new System.Random(1);
		// One queued board per spin, ten in all.
		for (int i = 0; i < 10; i++)
		{
			// Reels 0, 1 and 2 share no icon and hold no scatter, bonus or wild.
			Server.NextReels.Enqueue(new[] { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9 }, new[] { 1, 2, 3 }, new[] { 4, 5, 6 } });
		}
		// The slot is loaded directly by scene name, not through the lobby tile and the preloader.
		Do("click Application.LoadLevel " + slot);
		Do("wait 3");
	}

	private GameServer.Player OpenSlot(string slot)
	{
		GameServer.Player player = LogInAsGuest();
		Open(slot);
		return player;
	}

	[Fact]
	public void SlotCheatsGiveFreeSpinsTheRiskGameAndTheBonusGame()
	{
		OpenSlot("farraoh");
		Do("click SlotGui.CheatRiskGame");
		Do("wait 6");
		Assert.True(UserData.RiskGameAvailable);
		// The risk-game cheat makes the double button visible.
		Assert.True(SlotGui.Instance.GUI_DoubleButton.gameObject.activeSelf);
		Do("click SlotGui.CheatFreeSpins");
		Do("wait 10");
		Assert.Contains("[label] GUI_FreeSpinsCountLabel: 4", Screen);
		Do("click SlotGui.CheatBonusGame");
		Do("wait 12");
		Assert.Equal("bonus_game", Server.Requests.Last("cheat/index")["name"]);
		Assert.Equal(1, AWSMobileController.BonusGamesCount);
	}

	[Fact]
	public void CamelotSpecialMechanicAddsFiveFreeSpinsAndSpins()
	{
		GameServer.Player player = OpenSlot("camelot");
		Do("click CamelotSlot.SpecialMechanic");
		Do("wait 6");
		// The order matters: free spins are added first, the special-mechanic cheat follows, then
		// the spin.
		Assert.Equal(new[] { "api/cheat/addFreeSpins", "api/cheat/camelotSpecialMechanic", "api/spin" }, Server.Requests.Skip(Server.Requests.Count - 3).Select(r => r.Path));
		Assert.Equal(9, player.FreeSpins);
		Assert.Contains("[label] GUI_FreeSpinsCountLabel: 9", Screen);
	}

	[Fact]
	public void PiratesBigWinCheatShowsTheBigWin()
	{
		OpenSlot("pirates");
		Do("tap GUI_Spin");
		Do("wait 8");
		Do("click PiratesSlot.ShowBigWin");
		Do("wait 14");
		Assert.Equal(1, AWSMobileController.BigWinsCount);
	}

	[Fact]
	public void MiamiBeerfestAndDinnerCheatsSendTheirCheatBeforeTheSpin()
	{
		LogInAsGuest();
		foreach (string[] slot in new[] { new[] { "miami", "MiamiSlot", "miamiSpecialMechanic" }, new[] { "beerfest", "BeerfestSlot", "enableBonusGameBeer" }, new[] { "dinner", "DinnerSlot", "dinerSpecialMechanic" } })
		{
			Open(slot[0]);
			// Counting before the click lets Skip(before) start at this slot's own requests, even
			// though Open runs three times in one login.
			int before = Server.Requests.Count;
			Do("click " + slot[1] + ".Cheat");
			Do("wait 4");
			// The first two new requests must be the slot's cheat, then the spin.
			Assert.Equal(new[] { "api/cheat/" + slot[2], "api/spin" }, Server.Requests.Skip(before).Take(2).Select(r => r.Path));
		}
	}

	[Fact]
	public void DinnerCheatResetsTheStageWhenTheQueueIsBusy()
	{
		OpenSlot("dinner");
		// A pending user/status event is put in the global queue before the cheat runs.
		NetworkRequests.GlobalNetQueue.AddEvent(new NetworkRequestEvent(true, "user/status"));
		Do("click DinnerSlot.Cheat");
		Do("wait 2");
		// The queued user/status never reaches the server, and the stage reset goes out as
		// user/slot with slot_id 0.
		Assert.Empty(Server.Requests.Named("user/status"));
		Assert.Equal("0", Server.Requests.Last("user/slot")["slot_id"]);
	}
}
