/*
 * Runs the start scene's launch sequence. Execute sets up shared managers and starts a coroutine
 * that downloads a version JSON for this build and copies its server address, build version, first
 * slot and optional flags into UserData. It then either shows a forced-update popup or calls
 * AfterAwake. AfterAwake loads saved user data and starts the login that matches the saved login
 * type, or shows the login button when no type is saved.
 */
using GameEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartScreen : MonoBehaviour
{
    private bool FBLogin;
    public GameObject GCLoginBtn;
    public GameObject FBLoginBtn;
    public GameObject GuestLoginBtn;
    public GameObject DarkBGCanvas;
	public Sprite[] Flags;
	public UnityEngine.UI.Image FlagImage;
	public static StartScreen Instance;
	private static bool IsInited = false;
	private string MAT_ADVERTISER_ID;
	private string MAT_CONVERSION_KEY;
	private string MAT_PACKAGE_NAME;

	/// <summary>
	/// Only the Facebook button is shown or hidden here; the other login buttons keep the state the
	/// scene gives them.
	/// </summary>
	private void ToggleLoginButtons(bool flag)
	{
		FBLoginBtn.gameObject.SetActive(flag);
	}

	private void Start()
    {
        Debug.Log("==================================STARTSCREEN LOADED====================================");
		Instance = this;
	    // When resources are not ready yet, nothing starts here, so Execute has to be called later
	    // for the version check and login to run.
	    if (ResourceInitializer.Initialized)
	    {
	        Execute();
	    }
	}

	public void Execute() {
		// Managers are initialized before the version coroutine starts, so they already exist when
		// its failure or update branch opens a popup.
		GameManager.CurrentDarkBGCanvas = this.DarkBGCanvas;
		PopupsManager.Initialize();
		AchievementsManager.Initialize ();

		MAT_ADVERTISER_ID = "ADVERTISER_ID_PLACEHOLDER";
		MAT_CONVERSION_KEY = "CONVERSION_KEY_PLACEHOLDER";
		MAT_PACKAGE_NAME = "example.slots.app";

		OffersManager.UserSwitch();

		StartCoroutine(this.CheckInstanceAndVersion());
	}

	private IEnumerator CheckInstanceAndVersion() {
		Debug.LogError("StartScreen.CheckInstanceAndVersion");
		string instanceFile = string.Empty;
			instanceFile = "https://builds.example/BuildVersions/Version_" + UserData.BuildVersion + ".json";
		WWW xmlWWW = new WWW(instanceFile);
		yield return xmlWWW;
		// A failed download shows the server-not-responding popup and ends the coroutine without
		// calling AfterAwake, so no login starts.
		if (xmlWWW.error != null)
		{
            ExceptionsHandler.LobbyLevelLoaderException("StartScreen");
            DebugConsole.Log("Error! Version info file not found.");
			PopupsManager.ShowServerNotRespondPopup();
			yield break;
		}
		else {

			DebugConsole.Log("Loaded following JSON " + xmlWWW.data); 
			var N = SimpleJSON.JSON.Parse(xmlWWW.text);

			string instanceURL = N["instance"];
			string overrideVersion = N["overrideBuildVersion"];

			UserData.FirstSlotToLoad = N["slotId"].AsInt;

			// Only the key's presence is checked, not its value, so even a false entry sets
			// ShowNFL.
			if(N["nflopen"] != null) {
				UserData.ShowNFL = true;
			}

			UserData.ServerIP = instanceURL;
			if(N["overrideBuildVersion"] != null)
			{
				UserData.BuildVersion = overrideVersion;
			}

			if(N["bundlesURL"] != null)
			{
				UserData.StreamedResourcesURL = N["bundlesURL"];
			}

			// A true mustUpdate shows the update popup and never reaches AfterAwake; a missing or
			// false one goes on to login.
			if(N["mustUpdate"] != null) {
				if(N["mustUpdate"].AsBool) {
					PopupsManager.ShowNewUpdatePopup();
					yield return null;
				} 
				else {
					AfterAwake();
				}
			} 
			else {
				AfterAwake();
			}
		}
    }

	private void AfterAwake() {
		var wasloaded = UserData.LoadUserData(string.Empty);

        UserData.RegisteredLoginTypes = new List<int>();

		// A valid saved user id with LoginNotNeeded set opens the lobby at once and clears the
		// flag, so this shortcut runs once; the saved login type below is still started
		// afterwards.
		if (UserData.Uid != -1 && UserData.Uid != 0 && UserData.LoginNotNeeded) {
			UserData.LoginNotNeeded = false;
			GameCenterSlot.LoadLobbyWithPreloader();
		}

			Debug.LogError("Login type 2: " + UserData.LoginType);
			if (UserData.LoginType == UserData.LoginTypes.GC)
				GameCenterSlot.StartGameCenterLogin();
		
			if (UserData.LoginType == UserData.LoginTypes.Facebook)
				FacebookSlot.StartFBLogin(2);
			
			if (UserData.LoginType == UserData.LoginTypes.Guest)
				GameCenterSlot.StartGuestLogin();

			if (UserData.LoginType == UserData.LoginTypes.None) {
				ToggleLoginButtons(true);
			}  
	}

    private void ReloadMenu()
    {
        Application.LoadLevel(UserData.LoginPageName);
    }

    public void OnGCLogin()
    {
        DebugConsole.LogError("GC login chosen");
        FBLogin = false;
        GameCenterSlot.StartGameCenterLogin();
        ToggleLoginButtons(false);
    }

    public void OnGuestLogin()
    {
        DebugConsole.LogError("Guest login");
        FBLogin = false;
        GameCenterSlot.StartGuestLogin();
        ToggleLoginButtons(false);
    }

    public void OnFacebookLogin()
    {
        DebugConsole.LogError("Fb login clicked");
        FacebookSlot.StartFBLogin(2);
        ToggleLoginButtons(false);
    }

    public void SelectLanguageClick()
    {
		PopupsManager.ShowSelectLanguagePopup (null, null);
    }
}
