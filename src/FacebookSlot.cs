// Own Facebook sign-in helper (static), the Facebook sibling of GameCenterSlot: starts the Facebook login flow of the login page, sends the Facebook session to the server again, logs out, shares Open Graph stories, and holds the Facebook name and ids.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class FacebookSlot
{
	/// <summary>
	/// The player's Facebook first name, filled in by the Facebook login.
	/// </summary>
	public static string Name = string.Empty;

	/// <summary>
	/// Facebook app namespace used in Open Graph action paths: /me/{nameApp}:action.
	/// </summary>
	public static string nameApp = "slotsgame";

	/// <summary>
	/// Open Graph object ids posted with the start_play, receive, play and get actions.
	/// </summary>
	public static string OnLoginID = string.Empty;
	public static string levelUpID = string.Empty;
	public static string bonusGameID = string.Empty;
	public static string achieveID = string.Empty;

	public static bool LoginInProgress;

	/// <summary>
	/// Set when a guest chooses Facebook, so the guest account is to be carried over to it.
	/// </summary>
	public static bool CloneGuest;

	/// <summary>
	/// From the legacy start screen (caller 2) the player signs in with Facebook and is registered
	/// or logged in as "fb", as GameCenterSlot.StartGuestLogin does for guests; a declined sign-in
	/// reloads the screen. On the login page the Facebook login flow is queued there, as its
	/// Facebook button does. Anywhere else Facebook becomes the saved login type and the login
	/// page is loaded, whose start queues the same flow for that type.
	/// </summary>
	public static void StartFBLogin(int caller)
	{
		FacebookSlot.LoginInProgress = true;
		if (caller == 2)
		{
			FB.Init(delegate
			{
				FB.LogInWithReadPermissions("email,public_profile,user_friends,user_birthday,user_location", delegate(FBResult result)
				{
					if (!FB.IsLoggedIn)
					{
						UserData.LoginType = UserData.LoginTypes.None;
						UserData.SaveUserData(UserData.Uid, string.Empty);
						Application.LoadLevel(Application.loadedLevelName);
					}
					else if (UserData.RegisteredLoginTypes.Contains(UserData.LoginTypes.Facebook))
					{
						StaticCoroutine.DoCoroutine(GameCenterSlot.LoginUser(UserData.GetUserHash(FB.UserId, false), "fb", true));
					}
					else
					{
						StaticCoroutine.DoCoroutine(GameCenterSlot.RegisterUser(UserData.GetUserHash(FB.UserId, false), "fb"));
					}
				});
			});
		}
		else if (LoginPage.Instance != null && LoginPage.Instance.LocalEventsQueue != null)
		{
			LoginPage.Instance.LocalEventsQueue.AddEvent(new LoginPageSpace.FacebookLoginEvent());
			LoginPage.Instance.LocalEventsQueue.AddEvent(new LoginPageSpace.OnPostLoginEven());
		}
		else
		{
			UserData.LoginType = UserData.LoginTypes.Facebook;
			UserData.SaveUserData(UserData.Uid, string.Empty);
			PreloaderLevelName.LevelName = UserData.LoginPageName;
			Application.LoadLevel("PreloaderPage");
		}
	}

	/// <summary>
	/// Runs the Facebook login against the server again, right after the current request, so the
	/// server gets the present Facebook token and the client a new session; with loadLobby the
	/// lobby is loaded afterwards.
	/// </summary>
	public static void ResendToken(bool loadLobby)
	{
		if (UserData.LoginType != UserData.LoginTypes.Facebook || FacebookSlot.LoginInProgress)
		{
			return;
		}
		FacebookSlot.LoginInProgress = true;
		LoginPageSpace.FacebookLoginEvent loginEvent = new LoginPageSpace.FacebookLoginEvent();
		loginEvent.Finish += delegate
		{
			FacebookSlot.LoginInProgress = false;
			if (loadLobby)
			{
				PreloaderLevelName.LevelName = "Lobby";
				Application.LoadLevel("PreloaderPage");
			}
		};
		NetworkRequests.GlobalNetQueue.AddEventAfterCurrent(loginEvent);
	}

	/// <summary>
	/// Ends the Facebook session on this device. The work is done before the first yield, because
	/// the callers load another scene right after starting it.
	/// </summary>
	public static IEnumerator FBlogoutrequest()
	{
		if (FB.IsLoggedIn)
		{
			FB.LogOut();
		}
		UserData.FBconnected = false;
		FacebookSlot.Name = string.Empty;
		FacebookSlot.LoginInProgress = false;
		if (UserData.LoginType == UserData.LoginTypes.Facebook)
		{
			UserData.LoginType = UserData.LoginTypes.None;
		}
		UserData.SaveUserData(UserData.Uid, string.Empty);
		yield break;
	}

	/// <summary>
	/// Posts an Open Graph story for the given event ("LevelUp") once publish permission is given.
	/// </summary>
	public static void ShareButton(string postType)
	{
		if (!FB.IsLoggedIn)
		{
			return;
		}
		FB.LogInWithPublishPermissions("publish_actions", delegate(FBResult result)
		{
			Dictionary<string, string> query = new Dictionary<string, string>();
			string action;
			switch (postType)
			{
				case "LevelUp":
					query["level"] = FacebookSlot.levelUpID;
					action = ":receive";
					break;
				default:
					Debug.LogError("Unknown Facebook story: " + postType);
					return;
			}
			query["fb:explicitly_shared"] = "1";
			FB.API("/me/" + FacebookSlot.nameApp + action, Facebook.HttpMethod.POST, delegate(FBResult r)
			{
				Debug.Log("Result: " + r.Text);
			}, query);
		});
	}
}

// StartScreen.cs imports this namespace; it holds no types.
namespace GameEngine
{
}
