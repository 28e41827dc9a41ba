/*
 * Signs the player in to the game server for guest, Game Center ("ios") and "fb" account types,
 * then moves to the lobby through the Preloader scene. Each path first records UserData.LoginType,
 * then posts an AES-encrypted, URL-escaped form to api/registration or api/registration/login. On
 * a success reply it stores Uid, Nonce and the registered login type and saves UserData.
 * RegisterUser tries registration and falls back to login, LoginUser does the reverse, and
 * LoginUserNew sends a queued login used by RelogOnError. The static constructor hooks
 * OnAuthFinished to auth events, and LoginStarted gates it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public static class GameCenterSlot
{
	/// <summary>
	/// Set to true by the static constructor the first time the class is touched.
	/// </summary>
	public static bool LockLoaderButtons;

	/// <summary>
	/// Set by StartGameCenterLogin and cleared once OnAuthFinished handles a successful result; a
	/// successful auth event that arrives while it is false sends no server request.
	/// </summary>
	public static bool LoginStarted;

	/// <summary>
	/// A static constructor runs once, before the class is first used, so OnAuthFinished is
	/// subscribed once no matter how often a login starts.
	/// </summary>
	static GameCenterSlot()
	{
		GameCenterSlot.LockLoaderButtons = true;
		GameCenterManager.OnAuthFinished += new Action<ISN_Result>(GameCenterSlot.OnAuthFinished);
	}

	public static void StartGameCenterLogin()
	{
		GameCenterSlot.LoginStarted = true;
		// A made-up success result lets an already authenticated player take the same path through
		// OnAuthFinished as a fresh authentication.
		ISN_Result res = new ISN_Result(true);
		if (GameCenterManager.IsPlayerAuthenticated)
		{
			GameCenterSlot.OnAuthFinished(res);
		}
		else
		{
			// Authentication then runs asynchronously, and its result comes back through the
			// OnAuthFinished subscription.
			GameCenterManager.init();
		}
	}

	public static void StartGuestLogin()
	{
		UserData.LoginType = UserData.LoginTypes.Guest;
		// The Guest type is saved with the current Uid before any request, so it persists even if
		// the request never completes.
		UserData.SaveUserData(UserData.Uid, string.Empty);
		// A guest type already registered on this device goes straight to login; otherwise
		// RegisterUser registers and falls back to login itself.
		if (UserData.RegisteredLoginTypes.Contains(UserData.LoginType))
		{
			StaticCoroutine.DoCoroutine(GameCenterSlot.LoginUser(UserData.GetUserHash(UserData.GetPersistendUdid(), false), "guest", true));
		}
		else
		{
			StaticCoroutine.DoCoroutine(GameCenterSlot.RegisterUser(UserData.GetUserHash(UserData.GetPersistendUdid(), false), "guest"));
		}
	}

	/// <summary>
	/// On success with a pending login, registers the Game Center player id hash and clears
	/// LoginStarted. On failure it shows a popup, saves LoginType None and reloads the login page,
	/// whether or not a login was pending.
	/// </summary>
	private static void OnAuthFinished(ISN_Result res)
	{
		if (res.IsSucceeded)
		{
			UserData.GCAuthFailedOnce = false;
			if (GameCenterSlot.LoginStarted)
			{
				Debug.Log("Auth succesful");
				if (UserData.RegisteredLoginTypes.Contains(UserData.LoginType))
				{
					StaticCoroutine.DoCoroutine(GameCenterSlot.RegisterUser(UserData.GetUserHash(GameCenterManager.Player.Id, false), "ios"));
				}
				else
				{
					StaticCoroutine.DoCoroutine(GameCenterSlot.RegisterUser(UserData.GetUserHash(GameCenterManager.Player.Id, false), "ios"));
				}
				GameCenterSlot.LoginStarted = false;
			}
		}
		else
		{
			IOSNativePopUpManager.showMessage("Game Center Login", "Player auth failed");
			UserData.GCAuthFailedOnce = true;
			UserData.LoginType = UserData.LoginTypes.None;
			UserData.SaveUserData(UserData.Uid, string.Empty);
			GameCenterSlot.LoginStarted = false;
			Application.LoadLevel(UserData.LoginPageName);
		}
	}

	public static void LoadLobbyWithPreloader()
	{
		DebugConsole.Log("LOAD LOBBY");
		// The target scene name must be stored before the Preloader scene loads; RegisterUser uses
		// the same field to send the player back to the login page instead.
		PreloaderLevelName.LevelName = "Lobby";
		Application.LoadLevel("Preloader");
	}

	/// <summary>
	/// Coroutine that tries login first. If the server rejects it, it shows an error popup and then
	/// tries registration with the same identity. A transport error or a failed registration resets
	/// LoginType to None and reloads the login page.
	/// </summary>
	public static IEnumerator LoginUser(string hash, string accounttype, bool forceLoadLobby = true)
	{
		// An empty hash is replaced by a fixed non-empty text, so the udid field is never sent
		// empty.
		if (hash == string.Empty)
		{
			hash = "SOMETHING BAD";
		}
		// An account type other than these three leaves LoginType as it was.
		if (accounttype == "guest")
		{
			UserData.LoginType = UserData.LoginTypes.Guest;
		}
		if (accounttype == "ios")
		{
			UserData.LoginType = UserData.LoginTypes.GC;
		}
		if (accounttype == "fb")
		{
			UserData.LoginType = UserData.LoginTypes.Facebook;
		}
		Debug.Log("LoginProcedure started");
		string ourPostData1 = string.Concat(new string[]
		{
			"udid=",
			WWW.EscapeURL(hash),
			"&acc_type=",
			WWW.EscapeURL(accounttype),
			"&ver=",
			WWW.EscapeURL(UserData.BuildVersion)
		});
		// For "fb" the udid comes from GetUserHash(string.Empty, true) and not from the hash
		// argument.
		if (accounttype == "fb")
		{
			ourPostData1 = string.Empty;
			ourPostData1 = string.Concat(new string[]
			{
				"udid=",
				WWW.EscapeURL(UserData.GetUserHash(string.Empty, true)),
				"&acc_type=",
				WWW.EscapeURL(accounttype),
				"&ver=",
				WWW.EscapeURL(UserData.BuildVersion)
			});
		}
		// The whole form travels as a single encrypted data field, and the reply is decrypted with
		// AES.Decrypt before JSON parsing.
		string encPostData = "data=" + WWW.EscapeURL(AES.Encrypt(ourPostData1));
		// After URL escaping the body is plain ASCII, so this and the UTF8 encoding used for
		// registration give the same bytes.
		byte[] pData = Encoding.ASCII.GetBytes(encPostData.ToCharArray());
		WWW www1 = new WWW(UserData.ServerIP + "api/registration/login", pData, UserData.Headers);
		yield return www1;
		if (string.IsNullOrEmpty(www1.error))
		{
			Debug.Log("Got registration result");
			JSONNode N2 = JSON.Parse(AES.Decrypt(www1.text));
			if (N2["success"].AsBool)
			{
				Debug.Log("Login successful");
				UserData.Uid = N2["data"]["id"].AsInt;
				// The length test applies to the node's JSON text, which for a SimpleJSON string
				// node includes its quotes; a 5-character nonce gives 7 and is kept.
				if ((N2["nonce"] != null) && (N2["nonce"].ToString().Length > 6))
				{
					UserData.Nonce = (string)N2["nonce"];
				}
				// The login type is marked as registered before the Uid check, so it stays marked
				// even when the zero-Uid abort follows.
				if (!UserData.RegisteredLoginTypes.Contains(UserData.LoginType))
				{
					UserData.RegisteredLoginTypes.Add(UserData.LoginType);
				}
				// A zero Uid stops the coroutine with LoginType None, without saving or loading
				// any scene.
				if (UserData.Uid == 0)
				{
					DebugConsole.Log("Server returned zero as userID, aborting...");
					UserData.LoginType = UserData.LoginTypes.None;
					yield break;
				}
				FacebookSlot.LoginInProgress = false;
				DebugConsole.Log("login over");
				UserData.SaveUserData(UserData.Uid, string.Empty);
				GameCenterSlot.LoadLobbyWithPreloader();
			}
			else
			{
				IOSNativePopUpManager.showMessage("Error", "Cannot login, try again later or choose different login type");
				Debug.LogError("Something bad occurred. User was not logged.");
				// This is the fallback registration. For "fb" it sends a device-based udid with an
				// "rnd" prefix plus the fb id and access token instead of the hash.
				string ourPostData = "udid=" + WWW.EscapeURL(hash) + "&acc_type=" + WWW.EscapeURL(accounttype) + "&ver=" + WWW.EscapeURL(UserData.BuildVersion);
				if (accounttype == "fb")
				{
					ourPostData = string.Concat(new string[]
					{
						"udid=",
						WWW.EscapeURL("rnd" + SystemInfo.deviceUniqueIdentifier),
						"&acc_type=",
						WWW.EscapeURL("fb"),
						"&fb_id=",
						WWW.EscapeURL(FB.UserId),
						"&fb_token=",
						WWW.EscapeURL(FB.AccessToken),
						"&ver=",
						WWW.EscapeURL(UserData.BuildVersion)
					});
				}
				string encPostData1 = "data=" + WWW.EscapeURL(AES.Encrypt(ourPostData));
				byte[] pData1 = Encoding.UTF8.GetBytes(encPostData1.ToCharArray());
				FacebookSlot.LoginInProgress = false;
				WWW www = new WWW(UserData.ServerIP + "api/registration", pData1, UserData.Headers);
				yield return www;
				if (string.IsNullOrEmpty(www.error))
				{
					JSONNode N = JSON.Parse(AES.Decrypt(www.text));
					if (N["success"].AsBool)
					{
						DebugConsole.Log("New user registration successful");
						DebugConsole.Log("Registration result:" + (string)N);
						DebugConsole.Log("SavePath:" + Application.persistentDataPath);
						UserData.Uid = N["data"]["id"].AsInt;
						if ((N["nonce"] != null) && (N["nonce"].ToString().Length > 6))
						{
							UserData.Nonce = (string)N["nonce"];
						}
						if (!UserData.RegisteredLoginTypes.Contains(UserData.LoginType))
						{
							UserData.RegisteredLoginTypes.Add(UserData.LoginType);
						}
						if (UserData.Uid == 0)
						{
							DebugConsole.Log("Server returned zero as uzerID, aborting...");
							UserData.LoginType = UserData.LoginTypes.None;
							yield break;
						}
						// SavedGuestUid takes the new id whatever the account type.
						UserData.SavedGuestUid = N["data"]["id"].AsInt;
						DebugConsole.Log("Saving ID:" + N["data"]["id"].AsInt);
						FacebookSlot.LoginInProgress = false;
						DebugConsole.Log("register over, got user id");
						UserData.SaveUserData(UserData.Uid, string.Empty);
						GameCenterSlot.LoadLobbyWithPreloader();
					}
					else
					{
						Debug.LogError("WWW error: " + www.error);
						UserData.LoginType = UserData.LoginTypes.None;
						Application.LoadLevel(UserData.LoginPageName);
					}
				}
				else
				{
					DebugConsole.Log("WWW error: " + www.error);
					UserData.LoginType = UserData.LoginTypes.None;
					Application.LoadLevel(UserData.LoginPageName);
				}
			}
		}
		else
		{
			DebugConsole.Log("WWW error: " + www1.error);
			UserData.LoginType = UserData.LoginTypes.None;
			Application.LoadLevel(UserData.LoginPageName);
		}
		Debug.Log("Got registration result...");
	}

	/// <summary>
	/// Queue callback for LoginUserNew. On success it stores Uid and any Nonce present, without the
	/// length check, saves, and reloads the login page. On failure it does nothing.
	/// </summary>
	public static void LoginUserNewHandler(JSONNode N)
	{
		Debug.LogError("LoginUserNewHandler!!!!!!!!!!!!");
		Debug.Log("Got login result");
		if (N["success"].AsBool)
		{
			UserData.Uid = N["data"]["id"].AsInt;
			if (N["nonce"] != null)
			{
				UserData.Nonce = N["nonce"];
			}
			UserData.SaveUserData(UserData.Uid, string.Empty);
			Application.LoadLevel(UserData.LoginPageName);
		}
	}

	/// <summary>
	/// Login sent through NetworkRequests.GlobalNetQueue rather than a coroutine. Fields are passed
	/// as plain key=value strings, and for "fb" the hash argument is ignored in favor of
	/// GetUserHash(string.Empty, true).
	/// </summary>
	public static void LoginUserNew(string hash, string accounttype)
	{
		if (hash == string.Empty)
		{
			hash = "SOMETHING BAD";
		}
		if (accounttype == "guest")
		{
			UserData.LoginType = UserData.LoginTypes.Guest;
		}
		if (accounttype == "ios")
		{
			UserData.LoginType = UserData.LoginTypes.GC;
		}
		if (accounttype == "fb")
		{
			UserData.LoginType = UserData.LoginTypes.Facebook;
		}
		NetworkRequestEvent req;
		if (accounttype == "fb")
		{
			req = new NetworkRequestEvent(true, "registration/login", new string[]
			{
				"udid=" + UserData.GetUserHash(string.Empty, true),
				"acc_type=" + accounttype,
				"ver=" + UserData.BuildVersion
			});
		}
		else
		{
			req = new NetworkRequestEvent(true, "registration/login", new string[]
			{
				"udid=" + hash,
				"acc_type=" + accounttype,
				"ver=" + UserData.BuildVersion
			});
		}
		req.ResponceReseived += GameCenterSlot.LoginUserNewHandler;
		NetworkRequests.GlobalNetQueue.AddEvent(req);
	}

	/// <summary>
	/// Logs in again with the same identity source as the current LoginType. None or any other
	/// value sends nothing.
	/// </summary>
	public static void RelogOnError(string reason)
	{
		Debug.LogError("Relog started...Reason: " + reason);
		if (UserData.LoginType == UserData.LoginTypes.GC)
		{
			GameCenterSlot.LoginUserNew(UserData.GetUserHash(GameCenterManager.Player.Id, false), "ios");
		}
		if (UserData.LoginType == UserData.LoginTypes.Facebook)
		{
			GameCenterSlot.LoginUserNew(UserData.GetUserHash(FB.UserId, false), "fb");
		}
		if (UserData.LoginType == UserData.LoginTypes.Guest)
		{
			GameCenterSlot.LoginUserNew(UserData.GetUserHash(UserData.GetPersistendUdid(), false), "guest");
		}
	}

	/// <summary>
	/// Coroutine that tries registration first and, if the server rejects it, falls back to login.
	/// The two flags are both true only when the registration request errored, or when registration
	/// was refused and the login also failed. In that case LoginType becomes None and the Preloader
	/// leads back to the login page.
	/// </summary>
	public static IEnumerator RegisterUser(string hash, string accounttype)
	{
		bool LoginFail = false;
		bool RegisterFail = false;
		if (hash == string.Empty)
		{
			hash = "SOMETHING BAD";
		}
		if (accounttype == "guest")
		{
			UserData.LoginType = UserData.LoginTypes.Guest;
		}
		if (accounttype == "ios")
		{
			UserData.LoginType = UserData.LoginTypes.GC;
		}
		if (accounttype == "fb")
		{
			UserData.LoginType = UserData.LoginTypes.Facebook;
		}
		// The new LoginType is saved before any network call.
		UserData.SaveUserData(UserData.Uid, string.Empty);
		string ourPostData1 = string.Concat(new string[]
		{
			"udid=",
			WWW.EscapeURL(hash),
			"&acc_type=",
			WWW.EscapeURL(accounttype),
			"&ver=",
			WWW.EscapeURL(UserData.BuildVersion)
		});
		// For "fb" registration sends the device-based udid with the fb id and token, matching the
		// fallback in LoginUser.
		if (accounttype == "fb")
		{
			ourPostData1 = string.Concat(new string[]
			{
				"udid=",
				WWW.EscapeURL("rnd" + SystemInfo.deviceUniqueIdentifier),
				"&acc_type=",
				WWW.EscapeURL("fb"),
				"&fb_id=",
				WWW.EscapeURL(FB.UserId),
				"&fb_token=",
				WWW.EscapeURL(FB.AccessToken),
				"&ver=",
				WWW.EscapeURL(UserData.BuildVersion)
			});
		}
		string encPostData = "data=" + WWW.EscapeURL(AES.Encrypt(ourPostData1));
		byte[] pData = Encoding.UTF8.GetBytes(encPostData.ToCharArray());
		FacebookSlot.LoginInProgress = false;
		WWW www1 = new WWW(UserData.ServerIP + "api/registration", pData, UserData.Headers);
		yield return www1;
		if (string.IsNullOrEmpty(www1.error))
		{
			JSONNode N = JSON.Parse(AES.Decrypt(www1.text));
			if (N["success"].AsBool)
			{
				Debug.Log("New user registration successful");
				Debug.Log("SavePath:" + Application.persistentDataPath);
				UserData.Uid = N["data"]["id"].AsInt;
				if ((N["nonce"] != null) && (N["nonce"].ToString().Length > 6))
				{
					UserData.Nonce = (string)N["nonce"];
				}
				if (!UserData.RegisteredLoginTypes.Contains(UserData.LoginType))
				{
					UserData.RegisteredLoginTypes.Add(UserData.LoginType);
				}
				if (UserData.Uid == 0)
				{
					DebugConsole.Log("Server returned zero as uzerID, aborting...");
					UserData.LoginType = UserData.LoginTypes.None;
					yield break;
				}
				UserData.SavedGuestUid = N["data"]["id"].AsInt;
				DebugConsole.Log("Saving ID:" + N["data"]["id"].AsInt);
				FacebookSlot.LoginInProgress = false;
				DebugConsole.Log("register over, got user id");
				UserData.SaveUserData(UserData.Uid, string.Empty);
				GameCenterSlot.LoadLobbyWithPreloader();
			}
			else
			{
				// Only a server-side refusal reaches this point, and it is the sole route to the
				// login fallback.
				RegisterFail = true;
				Debug.Log("User login!");
				string ourPostData = string.Concat(new string[]
				{
					"udid=",
					WWW.EscapeURL(hash),
					"&acc_type=",
					WWW.EscapeURL(accounttype),
					"&ver=",
					WWW.EscapeURL(UserData.BuildVersion)
				});
				// The fb login udid comes from GetUserHash(string.Empty, true), as in LoginUser.
				if (accounttype == "fb")
				{
					ourPostData = string.Concat(new string[]
					{
						"udid=",
						WWW.EscapeURL(UserData.GetUserHash(string.Empty, true)),
						"&acc_type=",
						WWW.EscapeURL(accounttype),
						"&ver=",
						WWW.EscapeURL(UserData.BuildVersion)
					});
				}
				encPostData = "data=" + WWW.EscapeURL(AES.Encrypt(ourPostData));
				pData = Encoding.ASCII.GetBytes(encPostData.ToCharArray());
				WWW www = new WWW(UserData.ServerIP + "api/registration/login", pData, UserData.Headers);
				yield return www;
				if (string.IsNullOrEmpty(www.error))
				{
					JSONNode N2 = JSON.Parse(AES.Decrypt(www.text));
					if (N2["success"].AsBool)
					{
						Debug.Log("Login successful");
						UserData.Uid = N2["data"]["id"].AsInt;
						if ((N2["nonce"] != null) && (N2["nonce"].ToString().Length > 6))
						{
							UserData.Nonce = (string)N2["nonce"];
						}
						if (!UserData.RegisteredLoginTypes.Contains(UserData.LoginType))
						{
							UserData.RegisteredLoginTypes.Add(UserData.LoginType);
						}
						if (UserData.Uid == 0)
						{
							DebugConsole.Log("Server returned zero as userID, aborting...");
							UserData.LoginType = UserData.LoginTypes.None;
							// The zero-Uid abort leaves before the flag check at the end, so no
							// scene is loaded.
							yield break;
						}
						FacebookSlot.LoginInProgress = false;
						DebugConsole.Log("login over");
						UserData.SaveUserData(UserData.Uid, string.Empty);
						GameCenterSlot.LoadLobbyWithPreloader();
					}
					else
					{
						LoginFail = true;
						IOSNativePopUpManager.showMessage("Error", "Cannot login, try again later or choose different login type");
						Debug.LogError("Something bad occurred. User was not logged.");
					}
				}
				else
				{
					LoginFail = true;
					DebugConsole.Log("WWW error: " + www.error);
				}
			}
		}
		else
		{
			// A transport error on registration sets both flags and skips the login attempt.
			RegisterFail = true;
			LoginFail = true;
			Debug.Log("Registration failed with some weird error");
			Debug.Log("WWW error: " + www1.error);
		}
		if (RegisterFail && LoginFail)
		{
			UserData.LoginType = UserData.LoginTypes.None;
			PreloaderLevelName.LevelName = UserData.LoginPageName;
			Application.LoadLevel("Preloader");
		}
	}
}
