// Facebook and Game Center logins, the error popup and account switching; the legacy start screen; friends, invitations and gifts; the rules they rest on (GetUserHash, the token, the guest-to-Facebook switch, the 24-hour gift rule).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests : GameTest, IDisposable
{
	/// <summary>
	/// Fixture profile passed as the sign-in setting. Tests match its id 1001 against FacebookId
	/// and ext_id. Its two friends, 1002 and 1003, receive the invitations and gifts. The nested
	/// location's country is what AWSSlot.Location ends up with, "France".
	/// </summary>
	private const string Ann = "{\"id\":\"1001\",\"first_name\":\"Ann\",\"name\":\"Ann Lee\",\"gender\":\"female\",\"birthday\":\"01/02/1990\","
		+ "\"location\":{\"id\":\"2001\",\"name\":\"Lyon\",\"location\":{\"country\":\"France\"}},"
		+ "\"friends\":[{\"id\":\"1002\",\"name\":\"Bob Ray\"},{\"id\":\"1003\",\"name\":\"Cid Moe\"}]}";

	/// <summary>
	/// Each test instance starts with no sign-in setting and no Game Center state carried over from
	/// the previous test.
	/// </summary>
	public SocialTests()
	{
		SignOut();
	}

	/// <summary>
	/// The sign-in setting is a process-wide environment variable and the Game Center members are
	/// static, so both are reset again before the base cleanup; otherwise they would reach the next
	/// test.
	/// </summary>
	public new void Dispose()
	{
		SignOut();
		base.Dispose();
	}

	/// <summary>No sign-in setting, signed out of Facebook and Game Center, no Game Center listeners left by earlier tests.</summary>
	private static void SignOut()
	{
		Environment.SetEnvironmentVariable(SignInSetting.Name, null);
		FB.LogOut();
		// Both members are static and the field is non-public, so reflection is the only way to
		// clear them from here. Left alone, a listener or an authenticated flag would survive into
		// later tests.
		typeof(GameCenterManager).GetField("OnAuthFinished", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(GameCenterManager).GetProperty("IsPlayerAuthenticated").SetValue(null, false);
	}

	/// <summary>
	/// With a profile set, a Facebook or Game Center sign-in succeeds as that profile. Tests that
	/// never call this get a declined sign-in, as the Declined tests show.
	/// </summary>
	private static void SignIn(string user)
	{
		Environment.SetEnvironmentVariable(SignInSetting.Name, user);
	}

	/// <summary>
	/// Runs a full Facebook login as the fixture profile. Single throws unless exactly one server
	/// player has FacebookId 1001, so a duplicate account also fails the caller.
	/// </summary>
	private GameServer.Player LogInWithFacebook()
	{
		SignIn(Ann);
		Launch();
		Do("click LoginPage.FacebookButtonClick");
		Do("wait 8");
		return Server.Players.All.Single(p => p.FacebookId == "1001");
	}

	private static string Md5(string text)
	{
		return GameServer.Server.Md5(text);
	}

	/// <summary>
	/// Counts exact "[scene] name" lines in the Screen log. For example, 2 for LoginPage means the
	/// page was loaded once and then loaded again.
	/// </summary>
	private int Scenes(string name)
	{
		return Screen.Split('\n').Count(line => line == "[scene] " + name);
	}

	[Fact]
	public void FacebookLoginBringsTheProfileIntoTheLobby()
	{
		GameServer.Player player = LogInWithFacebook();
		Assert.Equal("Lobby", Application.loadedLevelName);
		GameServer.ServerRequest login = Server.Requests.Last("api/login/init");
		Assert.Equal("fb", login["acc_type"]);
		Assert.Equal(FB.AccessToken, login["ext_token"]);
		Assert.Equal(player.Id, UserData.Uid);
		Assert.Equal(1, UserData.LoginType);
		Assert.True(UserData.FBconnected);
		Assert.Equal("Ann", FacebookSlot.Name);
		Assert.Equal("Ann Lee", AWS.AWSSlot.Name);
		Assert.Equal("female", AWS.AWSSlot.Gender);
		Assert.Equal("01/02/1990", AWS.AWSSlot.Bday);
		Assert.Equal("France", AWS.AWSSlot.Location);
	}

	[Fact]
	public void DeclinedFacebookLoginReloadsTheLoginPage()
	{
		Launch();
		Do("click LoginPage.FacebookButtonClick");
		Do("wait 3");
		// No SignIn here, so Facebook declines. The two loads are the first one and the reload
		// after the decline. LoginType -1 and no login/init request show that no account was
		// chosen.
		Assert.Equal(2, Scenes("LoginPage"));
		Assert.Equal(-1, UserData.LoginType);
		Assert.Empty(Server.Requests.Named("api/login/init"));
		Assert.True(LoginPage.Instance.FacebookButton.activeSelf);
	}

	[Fact]
	public void QueuedRequestsOfAFacebookPlayerCarryTheFacebookIdInTheirToken()
	{
		LogInWithFacebook();
		// With an empty name, a Facebook player's hash is MD5 of the Facebook id whichever bool is
		// passed. With the name "player" and false, it is MD5 of the device id plus
		// "+USER_HASH_SALT".
		Assert.Equal(Md5("1001"), UserData.GetUserHash(string.Empty, true));
		Assert.Equal(Md5("1001"), UserData.GetUserHash(string.Empty, false));
		Assert.Equal(Md5(SystemInfo.deviceUniqueIdentifier + "+USER_HASH_SALT"), UserData.GetUserHash("player", false));
		Assert.True(Server.Requests.Last("api/user/offers").Success);
		// Signed out of Facebook, the token no longer matches the account.
		FB.LogOut();
		// The gift list request made after FB.LogOut is the one the server rejects as
		// unauthorized.
		Do("tap GiftsButton");
		Do("wait 2");
		Assert.Equal("unauthorized request", Server.Requests.Last("api/gift/list").Message);
	}

	[Fact]
	public void GameCenterLoginSendsTheDeviceHashAsIos()
	{
		SignIn(Ann);
		Launch();
		Do("click LoginPage.GameCenterButtonClick");
		Do("wait 8");
		Assert.True(GameCenterManager.IsPlayerAuthenticated);
		GameServer.ServerRequest login = Server.Requests.Last("api/login/init");
		Assert.Equal("ios", login["acc_type"]);
		// A Game Center login sends acc_type "ios" with the salted device hash as udid, and leaves
		// LoginType at 0.
		Assert.Equal(Md5(SystemInfo.deviceUniqueIdentifier + "+USER_HASH_SALT"), login["udid"]);
		Assert.Equal(0, UserData.LoginType);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void DeclinedGameCenterStillLogsInUnderTheHashOfTheEmptyId()
	{
		// Without SignIn, Game Center authentication is declined. The login still goes ahead,
		// sending MD5 of the empty string as udid, and reaches the lobby.
		Launch();
		Do("click LoginPage.GameCenterButtonClick");
		Do("wait 8");
		Assert.False(GameCenterManager.IsPlayerAuthenticated);
		Assert.Equal(Md5(string.Empty), Server.Requests.Last("api/login/init")["udid"]);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void LoginErrorPopupWantsAValidEmailThenFallsBackToGuestAndSendsIt()
	{
		Launch();
		Do("click PopupsManager.ShowFBLoginError");
		Do("wait 1");
		FBLoginErrorPopup popup = UnityEngine.Object.FindObjectOfType<FBLoginErrorPopup>();
		Assert.False(popup.Guest.interactable);
		Do("click InputField.set_text ann@");
		Do("wait 1");
		Assert.False(popup.Guest.interactable);
		Do("click InputField.set_text ann@example.com");
		Do("wait 1");
		Assert.True(popup.Guest.interactable);
		Assert.True(popup.GameCenter.interactable);
		Do("click FBLoginErrorPopup.GuestButton");
		Do("wait 8");
		Assert.Equal(3, UserData.LoginType);
		Assert.Equal("Lobby", Application.loadedLevelName);
		// Only the prefix is checked: the email, a newline, then "id:<uid>;place:loginpage;".
		// Anything after that is not asserted.
		Assert.StartsWith("ann@example.com\nid:" + UserData.Uid + ";place:loginpage;", Server.Requests.Last("api/user/feedback")["email"]);
	}

	[Fact]
	public void LoginErrorPopupRetryRunsTheFacebookLoginAgain()
	{
		SignIn(Ann);
		Launch();
		Do("click PopupsManager.ShowFBLoginError");
		Do("click FBLoginErrorPopup.RetryFBButton");
		Do("wait 12");
		Assert.Equal("1001", Server.Requests.Last("api/login/init")["ext_id"]);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void GuestTakingTheLobbyBannerSwitchesToTheFacebookAccount()
	{
		SignIn(Ann);
		GameServer.Player guest = LogInAsGuest();
		Do("click LobbyGui.FBLoginBannerClick");
		// CloneGuest is already true right after the click, before any wait. The result is a new
		// Facebook player whose id differs from the guest's.
		Assert.True(FacebookSlot.CloneGuest);
		Do("wait 12");
		GameServer.Player facebook = Server.Players.All.Single(p => p.FacebookId == "1001");
		Assert.NotEqual(guest.Id, facebook.Id);
		Assert.Equal(facebook.Id, UserData.Uid);
		Assert.Equal(1, UserData.LoginType);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void OptionsLogOutOfFacebookLogsInAsGuest()
	{
		GameServer.Player facebook = LogInWithFacebook();
		Do("click LobbyGui.LobbyOptionsClick");
		Do("click OptionsGui.facebookLoginButtonClick");
		Do("wait 12");
		// After the options Facebook button, FB is logged out and LoginType is 3, under a player
		// id different from the Facebook one.
		Assert.False(FB.IsLoggedIn);
		Assert.Equal(3, UserData.LoginType);
		Assert.NotEqual(facebook.Id, UserData.Uid);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void ShopFreeTabConnectsAGuestToFacebook()
	{
		SignIn(Ann);
		LogInAsGuest();
		Do("click LobbyGui.LobbyShopClick");
		Do("wait 2");
		Do("click Shop.TabFreeClick");
		Do("click Shop.FreeFacebookConnectClick");
		// LoginType becomes 1 as soon as the connect button is clicked, before the login request
		// completes.
		Assert.Equal(1, UserData.LoginType);
		Do("wait 12");
		Assert.Equal("1001", Server.Requests.Last("api/login/init")["ext_id"]);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void NotEnoughCoinsAsksFacebookFriendsForHelp()
	{
		LogInWithFacebook();
		// Slot 1 is marked loaded before the slot is opened. The balance is zeroed only after the
		// slot has loaded, so the spin is what brings up the not-enough-coins popup.
		UserData.LoadedSlots.Add(1);
		Do("tap farraoh");
		Do("wait 6");
		UserData.Balance = 0;
		Do("tap GUI_Spin");
		Do("click NoEnoughCoinsPopups.AskHelpForFriendsButton");
		Assert.Contains("[facebook] FB.AppRequest \"Help me earn some coins!\"", Screen);
		// The help request goes to both fixture friends, in the order of the profile's friends
		// list.
		Assert.Contains("[facebook] request sent to 1002,1003", Screen);
		Assert.Equal("farraoh", Application.loadedLevelName);
	}

	[Fact]
	public void LegacyStartScreenRegistersAGuestAndOpensTheLobbyThroughThePreloader()
	{
		Engine.LoadScene("StartScreen");
		// Invoking the type initializer re-runs PopupsManager's static constructor, resetting its
		// static fields for this directly loaded scene.
		typeof(PopupsManager).TypeInitializer.Invoke(null, null);
		Do("wait 3");
		Do("tap GuestLoginBtn");
		Do("wait 10");
		GameServer.ServerRequest registration = Server.Requests.Last("api/registration");
		Assert.Equal("guest", registration["acc_type"]);
		Assert.True(registration.Success);
		// The guest uid is saved for later starts. The Preloader scene is loaded exactly once
		// between the start screen and the lobby.
		Assert.Equal(UserData.Uid, UserData.SavedGuestUid);
		Assert.Equal(1, Scenes("Preloader"));
		Assert.True(Server.Requests.Last("api/user/status").Success);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void LegacyStartScreenLogsInAnAlreadyRegisteredPlayer()
	{
		GameServer.Player known = Server.Players.Create();
		// The existing player's Udid equals the salted device hash, so registration is refused as
		// "user already registered" and the client logs in through api/registration/login instead.
		known.Udid = Md5(SystemInfo.deviceUniqueIdentifier + "+USER_HASH_SALT");
		known.DailyNextAt = Server.Now.AddDays(1);
		Engine.LoadScene("StartScreen");
		typeof(PopupsManager).TypeInitializer.Invoke(null, null);
		Do("wait 3");
		Do("tap GuestLoginBtn");
		Do("wait 10");
		Assert.Equal("user already registered", Server.Requests.Last("api/registration").Message);
		Assert.True(Server.Requests.Last("api/registration/login").Success);
		Assert.Equal(known.Id, UserData.Uid);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void SocialPanelShowsTheFacebookFriends()
	{
		LogInWithFacebook();
		// Two friends fill exactly two slots. Names are shown upper-case, with the first and last
		// name on separate lines, and no Friend3 object exists.
		Assert.Equal(2, SocialPanel.Friends.Count);
		Assert.Contains("[label] Friend1Name: BOB\nRAY", Screen);
		Assert.Contains("[label] Friend2Name: CID\nMOE", Screen);
		Assert.True(GameObject.Find("Friend2").activeSelf);
		Assert.Null(GameObject.Find("Friend3"));
	}

	[Fact]
	public void WithoutFacebookTheSocialPanelStaysEmptyAndInvitesGoNowhere()
	{
		LogInAsGuest();
		Assert.Null(SocialPanel.Friends);
		// A guest has no friends list, and the panel's first child stays inactive. Inviting still
		// opens an app request but sends no api/social/invoice.
		Assert.False(GameObject.Find("FriendsPanel").transform.GetChild(0).gameObject.activeSelf);
		Do("tap InviteFriendsButton");
		Do("wait 2");
		Assert.Contains("[facebook] FB.AppRequest \"Check out this game!\"", Screen);
		Assert.Empty(Server.Requests.Named("api/social/invoice"));
	}

	[Fact]
	public void InvalidSessionSendsTheFacebookTokenAgain()
	{
		LogInWithFacebook();
		// The next gift/list call fails with "invalid session". The client then sends login/init
		// with the Facebook id again, which makes two successful logins for 1001: the first one
		// and the retry. LoginInProgress is back to false afterwards.
		Server.Fail("gift/list", "invalid session");
		Do("tap GiftsButton");
		Do("wait 3");
		Assert.Equal(2, Server.Requests.Named("api/login/init").Count(r => r["ext_id"] == "1001" && r.Success));
		Assert.False(FacebookSlot.LoginInProgress);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void InvitingFriendsPays250CoinsEach()
	{
		GameServer.Player player = LogInWithFacebook();
		long before = UserData.Balance;
		Do("tap FBInviteButton");
		Do("wait 2");
		// One invoice is sent per friend, in friend order. Closing the popup credits 2 ×
		// InviteBonus, and the client and server balances agree.
		Assert.Equal(new[] { "1002", "1003" }, Server.Requests.Named("api/social/invoice").Select(r => r["ext_id"]).ToArray());
		Do("click FriendInvitedPopup.CloseButton");
		Assert.Equal(before + 2 * FriendInvitedPopup.InviteBonus, UserData.Balance);
		Assert.Equal(before + 2 * FriendInvitedPopup.InviteBonus, player.Balance);
	}

	[Fact]
	public void SendingAGiftLocksThatFriendsButtonFor24Hours()
	{
		LogInWithFacebook();
		Do("tap Friend2Gift");
		Do("wait 2");
		Assert.Equal("1003", Server.Requests.Last("api/gift/send")["user_id"]);
		Assert.True(UserData.FriendCoinSent.ContainsKey("1003"));
		Button button = GameObject.Find("Friend2Gift").GetComponent<Button>();
		Assert.False(button.interactable);
		// Still locked on later visits of the lobby within the day, open again after it.
		for (int visit = 0; visit < 2; visit++)
		{
			Application.LoadLevel("Lobby");
			Do("wait 2");
			Assert.False(GameObject.Find("Friend2Gift").GetComponent<Button>().interactable);
		}
		// Backdating the send by 25 hours puts it past the 24-hour window. It is saved before the
		// reload, so the stored data agrees with memory.
		UserData.FriendCoinSent["1003"] = DateTime.Now.AddHours(-25);
		UserData.SaveUserData(UserData.Uid);
		Application.LoadLevel("Lobby");
		Do("wait 2");
		Assert.True(GameObject.Find("Friend2Gift").GetComponent<Button>().interactable);
		// Once the window has passed, the lobby re-enables the button and drops the friend's
		// entry.
		Assert.False(UserData.FriendCoinSent.ContainsKey("1003"));
	}

	[Fact]
	public void CollectingOneGiftThenAllPays50Each()
	{
		// Three gifts go to 1001: two from 1002 and one from 1003. Collecting one pays 50, and
		// collecting the rest brings the total to 150, which is 3 × 50. The server then holds no
		// gifts for the player.
		Server.SendGift("1002", "1001");
		Server.SendGift("1003", "1001");
		Server.SendGift("1002", "1001");
		GameServer.Player player = LogInWithFacebook();
		long before = UserData.Balance;
		Do("tap GiftsButton");
		Do("wait 2");
		Assert.Contains("[label] Gift2Name: CID\nMOE", Screen);
		Do("tap Gift1Collect");
		Do("wait 2");
		Assert.Equal(before + 50, UserData.Balance);
		Do("tap CollectThemAll");
		Do("wait 2");
		Assert.Equal(before + 150, UserData.Balance);
		Assert.Equal(UserData.Balance, player.Balance);
		Assert.Empty(player.Gifts);
	}

	/// <summary>From the legacy start screen, taps a login button; once in the lobby, opens the shop.</summary>
	private void LogInFromTheStartScreenAndOpenTheShop(string button)
	{
		Engine.LoadScene("StartScreen");
		typeof(PopupsManager).TypeInitializer.Invoke(null, null);
		Do("wait 3");
		Do("tap " + button);
		Do("wait 10");
		// Checking the lobby here makes a failed login fail at this point rather than in the shop
		// assertions.
		Assert.Equal("Lobby", Application.loadedLevelName);
		Do("click LobbyGui.LobbyShopClick");
		Do("wait 2");
	}

	[Fact]
	public void LegacyStartScreenGuestReachesALobbyThatSendsTheLocaleAndAShopWithPrices()
	{
		LogInFromTheStartScreenAndOpenTheShop("GuestLoginBtn");
		// Reaching the lobby this way still sends the locale, and the shop shows a Coins24 price
		// label.
		Assert.True(Server.Requests.Last("user/setLocale").Success);
		Assert.Contains("[label] Coins24Price: $1.99", Screen);
	}

	[Fact]
	public void LegacyStartScreenFacebookSignInRegistersAsFbAndReachesALobbyThatSendsTheLocaleAndAShopWithPrices()
	{
		SignIn(Ann);
		LogInFromTheStartScreenAndOpenTheShop("FBLoginBtn");
		GameServer.ServerRequest registration = Server.Requests.Last("api/registration");
		Assert.Equal("fb", registration["acc_type"]);
		// A Facebook registration from the start screen sends acc_type "fb" with fb_id, and the
		// client takes the uid of the single player with that Facebook id.
		Assert.Equal("1001", registration["fb_id"]);
		Assert.Equal(Server.Players.All.Single(p => p.FacebookId == "1001").Id, UserData.Uid);
		Assert.Equal(1, UserData.LoginType);
		Assert.True(Server.Requests.Last("user/setLocale").Success);
		Assert.Contains("[label] Coins24Price: $1.99", Screen);
	}
}
