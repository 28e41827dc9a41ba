/*
 * Drives an options popup: on start it reloads user data, matches the sound buttons and the global
 * audio listener to the stored sound flag, localizes and restyles the login buttons by login type,
 * and turns on the mobile-only objects. Button handlers then change saved settings, open external
 * links, or reset session state and save it before loading the preloader or login scene. Closing
 * and switching language both save user data and play the scale tween backwards. Their cleanup and
 * destruction run only in the tween's finished callback, so the popup stays on screen until the
 * animation ends.
 */
using System;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OptionsGui : PopupBase
{

	public TextMeshProUGUI MyID;

	public Image ToggleSoundButton;

	public Scrollbar ToggleSoundBar;

	public GameObject FacebookButton;

	public GameObject GuestButton;

	public GameObject GCButton;

	public GameObject GCButtonContainer;

	public GameObject OnBtn;

	public GameObject OffBtn;

	public Sprite GreenLoginButtonSprite;

	public Sprite PurpleLoginButtonSprite;

	public GameObject RateUsBtn;

	public GameObject RightButtonsContainer;

	public GameObject LeftButtonsContainer;

	public GameObject LanguageSwitchButton;

	public GameObject[] WebVersionOn;

	public GameObject[] MobileVersionOn;

	public bool shoppage3;

	public Image SoundHandler;

	private string iTunesStoreLink = "https://itunes.apple.com/us/app/slots-panther-777-new-free/idYOUR_APPLE_APP_ID";

	private string PlayMarkeyStoreLink = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_ID";

	private bool rateclicked;

	private int soundstatus;

	private int pushstatus;

	private void resultProcesser(JSONNode requestResult)
	{
	}

	private void CheckFBStatus()
	{
	}

	/// <summary>
	/// Hides the language button on slot 3 or 4 before base setup. Only the sound bar and the
	/// on/off buttons are null-checked; the other references are used directly.
	/// </summary>
	public override void Start()
	{
		if ((SlotManager.CurrentSlot == 3) || (SlotManager.CurrentSlot == 4))
		{
			LanguageSwitchButton.SetActive(false);
		}

		base.Start();

		// Reloads stored user data so the popup shows saved settings.
		UserData.LoadUserData(String.Empty);
		CommonSoundController.StopCoins();
		MyID.text = UserData.Uid.ToString();
		// Keeps the sound flag as it was just loaded, so the same value can be put back after the
		// setup calls below.
		var soundNrew = UserData.SoundOn;
		// Sound off means the bar at 0, the off icon shown, and the listener both paused and
		// muted, which silences all scene audio; sound on mirrors this.
		if (!UserData.SoundOn)
		{
			if (ToggleSoundBar != null)
			{
				ToggleSoundBar.value = 0;
			}

			if (OffBtn != null)
			{
				OffBtn.SetActive(true);
			}

			if (OnBtn != null)
			{
				OnBtn.SetActive(false);
			}

			AudioListener.pause = true;
			AudioListener.volume = 0;
		}
		else
		{
			if (ToggleSoundBar != null)
			{
				ToggleSoundBar.value = 1;
			}

			if (OnBtn != null)
			{
				OnBtn.SetActive(true);
			}

			if (OffBtn != null)
			{
				OffBtn.SetActive(false);
			}

			AudioListener.pause = false;
			AudioListener.volume = 1;
		}

		// Moves the language button under the left container and sets its local position from the
		// login container's world position.
		LanguageSwitchButton.transform.parent = LeftButtonsContainer.transform;
		LanguageSwitchButton.transform.localPosition = GCButtonContainer.transform.position;

		GCButtonContainer.SetActive(false);

		// With hideInactive set, Reposition skips the login container that was just deactivated,
		// so the other buttons close the gap at once without animating.
		LeftButtonsContainer.GetComponent<UIGrid>().hideInactive = true;
		LeftButtonsContainer.GetComponent<UIGrid>().animateSmoothly = false;
		LeftButtonsContainer.GetComponent<UIGrid>().Reposition();

		// Applies the font picked by the current font index to each login button's label; the
		// Facebook label is child 1, the others child 0.
		GCButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().font = FontsController.Instance.Fonts[FontsController.FontNumber];
		FacebookButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().font = FontsController.Instance.Fonts[FontsController.FontNumber];
		GuestButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().font = FontsController.Instance.Fonts[FontsController.FontNumber];

		// Labels are looked up as PopupsNode[language]["Options"][key]. Both labels start as
		// Connect, and SwitchFBButtons below overrides the one that matches the login type.
		FacebookButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text =
			(string) FontsController.PopupsNode[LocalizationSettings.GetStringLanguage()]["Options"]["Connect"];
		GuestButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
			(string) FontsController.PopupsNode[LocalizationSettings.GetStringLanguage()]["Options"]["Connect"];

		SwitchPlatformButtons();

		// An already rated app gets a grey default colour on its rate button, but the button stays
		// clickable.
		if (UserData.AppRated && RateUsBtn != null && RateUsBtn.GetComponent<UIButton>() != null)
		{
			RateUsBtn.GetComponent<UIButton>().defaultColor = Color.gray;
		}

		SwitchFBButtons();

		// Puts back the sound flag remembered after loading.
		UserData.SoundOn = soundNrew;
		CommonSoundController.StopCoins();

		// Mobile objects are turned on and web objects off; both arrays must be non-null, or the
		// loops throw.
		foreach (var obj in MobileVersionOn)
		{
			obj.SetActive(true);
		}

		foreach (var obj in WebVersionOn)
		{
			obj.SetActive(false);
		}
	}

	/// <summary>
	/// Gives the button for the current login type the green sprite. GameCenter and guest show
	/// Connected and stop being interactable, while Facebook shows Disconnect and stays clickable
	/// so it can lead to logout. Any other type leaves every button unchanged.
	/// </summary>
	private void SwitchFBButtons()
	{
		if (UserData.LoginType == UserData.LoginTypes.GC)
		{
			GCButton.GetComponent<Image>().sprite = GreenLoginButtonSprite;
			GCButton.GetComponent<Image>().enabled = true;

			GCButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
				(string) FontsController.PopupsNode[LocalizationSettings.GetStringLanguage()]["Options"]["Connected"];

			GCButton.GetComponent<Button>().interactable = false;
		}

		if (UserData.LoginType == UserData.LoginTypes.Facebook)
		{
			FacebookButton.GetComponent<Image>().sprite = GreenLoginButtonSprite;
			FacebookButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text =
				(string) FontsController.PopupsNode[LocalizationSettings.GetStringLanguage()]["Options"]["Disconnect"];
		}

		if (UserData.LoginType == UserData.LoginTypes.Guest)
		{
			GuestButton.GetComponent<Image>().sprite = GreenLoginButtonSprite;
			GuestButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
				(string) FontsController.PopupsNode[LocalizationSettings.GetStringLanguage()]["Options"]["Connected"];

			GuestButton.GetComponent<Button>().interactable = false;
		}
	}

	public void TermsButtonClick()
	{
		Application.OpenURL("https://slots.example/Terms.html");
	}

	public void PrivacyButtonClick()
	{
		Application.OpenURL("https://slots.example/Privacy.html");
	}

	/// <summary>
	/// Saves user data at once, then plays the opening tween backwards. When it ends, the callback
	/// hides the dark background, clears the popup-shown flag, refreshes the lobby if one exists
	/// and destroys the popup.
	/// </summary>
	public void closeButtonClick()
	{
		UserData.SaveUserData(UserData.Uid, String.Empty);

		Debug.Log("savedData sound:" + UserData.SoundOn);

		EventDelegate eventDelegate = new EventDelegate(() =>
		{
			if (GameManager.CurrentDarkBGCanvas != null)
				GameManager.CurrentDarkBGCanvas.SetActive(false);

			PopupsManager.IsPopupShown = false;

			if (LobbyGui.Instance != null)
			{
				LobbyGui.Instance.DeactivateAll(true, UserData.GetCurrentMethod());
			}

			UnityEngine.Object.Destroy(gameObject);
		});

		// The delegate is added before PlayReverse so that the end of this reverse run fires it.
		gameObject.GetComponent<TweenScale>().onFinished.Add(eventDelegate);
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}

	/// <summary>
	/// Tears down without the tween. Destroy only takes effect at the end of the frame, so the
	/// lobby search and background hide after it still run.
	/// </summary>
	private void delayedDestroy()
	{
		Destroy(gameObject);

		LobbyGui lobbyGui = FindObjectOfType(typeof(LobbyGui)) as LobbyGui;
		if (lobbyGui != null)
		{
			lobbyGui.DeactivateAll(true, UserData.GetCurrentMethod());
		}

		if (GameManager.CurrentDarkBG != null)
		{
			GameManager.CurrentDarkBG.SetActive(false);
		}
	}

	/// <summary>
	/// Flips the stored sound flag and applies it right away; soundstatus records -1 for off and 1
	/// for on.
	/// </summary>
	public void SoundToggleClick(GameObject toggleSound)
	{
		UserData.SoundOn = !UserData.SoundOn;

		if (UserData.SoundOn == false)
		{
			soundstatus = -1;
			AudioListener.pause = true;
			AudioListener.volume = 0;
			OffBtn.SetActive(true);
			OnBtn.SetActive(false);
		}
		else
		{
			soundstatus = 1;
			AudioListener.pause = false;
			AudioListener.volume = 1;
			OnBtn.SetActive(true);
			OffBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Copies the toggle's current state into user data; the object passed in must carry a
	/// UIToggle.
	/// </summary>
	public void musicToggleClick(GameObject toggleCheckbox)
	{
		UserData.MusicOn = toggleCheckbox.GetComponent<UIToggle>().value;
	}

	public void pushToggleClick(GameObject toggleCheckbox)
	{
		UserData.PushNotifOn = toggleCheckbox.GetComponent<UIToggle>().value;
	}

	/// <summary>
	/// Clears session state (locale flag, loaded slots, stage, last spin, achievements) and then
	/// branches. When not on Facebook, it switches the login type, saves, and loads the preloader
	/// with the login page as its target. When already on Facebook, it logs out and falls through
	/// to guest login.
	/// </summary>
	public void facebookLoginButtonClick()
	{
		UserData.IsSetLocaleFirstRun = false;
		UserData.LoginNotNeeded = false;
		UserData.LoadedSlots.Clear();

		UserData.Stage = -1;
		GameManager.CurrentSpinResult = null;

		AchievementsManager.ClearEverything();

		if (UserData.LoginType != UserData.LoginTypes.Facebook)
		{
			// Only a switch from guest sets the clone flag.
			if (UserData.LoginType == UserData.LoginTypes.Guest)
				FacebookSlot.CloneGuest = true;
			UserData.LoginType = UserData.LoginTypes.Facebook;
			UserData.LastUserStatus = null;

			UserData.SaveUserData(UserData.Uid, String.Empty);

			PreloaderLevelName.LevelName = UserData.LoginPageName;
			Application.LoadLevel("PreloaderPage");
		}
		else
		{
			if (FB.IsLoggedIn)
			{
				FB.LogOut();
				// With the uid zeroed here, GuestLoginClick saves under uid 0.
				UserData.Uid = 0;
			}

			GuestLoginClick();
		}
	}

	/// <summary>
	/// Logs out of Facebook if needed, resets the same session state as the Facebook path and marks
	/// the user as guest. It then saves with the current uid, which is 0 after a logout, and
	/// reloads through the preloader.
	/// </summary>
	public void GuestLoginClick()
	{
		if (FB.IsLoggedIn)
		{
			FB.LogOut();
			UserData.Uid = 0;
		}

		UserData.Stage = -1;
		GameManager.CurrentSpinResult = null;
		AchievementsManager.ClearEverything();
		UserData.IsSetLocaleFirstRun = false;
		UserData.LoginNotNeeded = false;
		UserData.LoginType = UserData.LoginTypes.Guest;
		UserData.LastUserStatus = null;
		UserData.LoadedSlots.Clear();

		UserData.SaveUserData(UserData.Uid, String.Empty);

		PreloaderLevelName.LevelName = UserData.LoginPageName;
		Application.LoadLevel("PreloaderPage");
	}

	/// <summary>
	/// Locale, achievements, loaded slots and the login-needed flag are cleared in both branches.
	/// After an earlier GameCenter auth failure only a native message appears; otherwise the
	/// session is set to GameCenter, saved, and the login scene loads directly rather than through
	/// the preloader.
	/// </summary>
	public void IOSLoginClick()
	{
		UserData.IsSetLocaleFirstRun = false;

		AchievementsManager.ClearEverything();
		UserData.LoadedSlots.Clear();
		UserData.LoginNotNeeded = false;
		if (UserData.GCAuthFailedOnce)
		{
			IOSNativePopUpManager.showMessage("GameCenter auth failed", "GameCenter auth failed last time. Please restart the game or go to iOS settings -> GameCenter and sign in from there.");
			UserData.GCAuthFailedOnce = true;
		}
		else
		{
			UserData.Stage = -1;
			GameManager.CurrentSpinResult = null;
			UserData.LoginType = UserData.LoginTypes.GC;
			UserData.LastUserStatus = null;

			UserData.SaveUserData(UserData.Uid, String.Empty);

			Application.LoadLevel(UserData.LoginPageName);
		}
	}

	/// <summary>
	/// Connects or disconnects Facebook without changing the login type. When logged in, it sets
	/// LoginNotNeeded, logs out, starts the logout request coroutine on this object and reloads
	/// through the preloader; otherwise it starts the Facebook login with argument 3.
	/// </summary>
	public void SocialConnectClick()
	{
		UserData.IsSetLocaleFirstRun = false;
		if (FB.IsLoggedIn)
		{
			UserData.LoginNotNeeded = true;
			FB.LogOut();
			StartCoroutine(FacebookSlot.FBlogoutrequest());
			PreloaderLevelName.LevelName = UserData.LoginPageName;
			Application.LoadLevel("PreloaderPage");

			return;
		}
		else
		{
			UserData.LoginNotNeeded = false;
			FacebookSlot.StartFBLogin(3);

			return;
		}
	}

	public void SocialConnectHelp()
	{
		IOSNativePopUpManager.showMessage("What is social Connect?",
			"If you want to connect to Facebook just to see your friends and send friend requests - Choose Social Connect. \nIf you want to switch between GameCenter account and Facebook account - Choose FB-Player.");
	}

	/// <summary>
	/// Marks the app as rated before any dialog result arrives, opens the native rate dialog and
	/// greys out and disables the button; OnRatePopUpClose only logs the choice.
	/// </summary>
	public void rateUsButtonClick()
	{
		rateclicked = true;
		UserData.AppRated = true;
		MobileNativeRateUs rateUs = new MobileNativeRateUs("Rate us", "Rate our app!");
		rateUs.SetAppleId("YOUR_APPLE_APP_ID");
		rateUs.SetAndroidAppUrl("market://details?id=YOUR_ANDROID_PACKAGE_ID");
		rateUs.OnComplete += OnRatePopUpClose;
		rateUs.Start();

		RateUsBtn.GetComponent<Image>().color = Color.gray;
		RateUsBtn.GetComponent<Button>().interactable = false;
	}

	private void OnRatePopUpClose(MNDialogResult result)
	{
		//parsing result       
		switch (result)
		{
			case MNDialogResult.RATED:
				Debug.Log("Rate Option pickied");
				break;
			case MNDialogResult.REMIND:
				Debug.Log("Remind Option pickied");
				break;
			case MNDialogResult.DECLINED:
				Debug.Log("Declined Option pickied");
				break;
		}
	}

	/// <summary>
	/// EscapeURL turns spaces into '+', which mail and SMS links do not read as spaces, so they
	/// become %20: "Bug report" becomes "Bug%20report".
	/// </summary>
	private string MyEscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	/// <summary>
	/// With uid 42 the subject becomes "Bug%20report%20from%20user%2042"; the body's CRLF is
	/// percent-escaped as well.
	/// </summary>
	public void supportButtonClick()
	{
		string email = "support@slots.example";
		string subject = MyEscapeURL("Bug report from user " + UserData.Uid);
		string body = MyEscapeURL("Type\r\nYour message here");

		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	private string GetStoreLink()
	{
		return PlayMarkeyStoreLink;
	}

	/// <summary>
	/// Opens the SMS handler with no recipient and an escaped share text that ends in the store
	/// link.
	/// </summary>
	public void smsButtonClick()
	{
		Application.OpenURL("sms:?body=" + MyEscapeURL("Hello!Please check out this new amazing slot game! It's so much fun to play! " + GetStoreLink()));
	}

	public void emailButtonClick()
	{
		// The empty recipient leaves the address for the user to fill in.
		string email = string.Empty;
		string subject = MyEscapeURL("Come play with me at Slots Panther!");
		string body = MyEscapeURL("Hello!Please check out this new amazing slot game! It's so much fun to play! " + GetStoreLink());

		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	public void twitterButtonClick()
	{
		UM_ShareUtility.TwitterShare("Hello!Please check out this new amazing slot game! It's so much fun to play! " + GetStoreLink());
	}

	public void AboutClick()
	{
		PopupsManager.ShowAboutPopUp(gameObject);
	}

	public void clipboardCopyBtn()
	{
	}

	/// <summary>
	/// Runs before Start, which resets the Facebook and guest labels to Connect and then applies
	/// these states again. OnDestroy removes the handler from the static Twitter event.
	/// </summary>
	public override void Awake()
	{
		SwitchFBButtons();
		IOSSocialManager.OnTwitterPostResult += OnTwitterPost;
	}

	private void OnDestroy()
	{
		IOSSocialManager.OnTwitterPostResult -= OnTwitterPost;
	}


	/// <summary>
	/// Shows a native message on success, or on failure with the error text.
	/// </summary>
	private void OnTwitterPost(ISN_Result result)
	{
		if (result.IsSucceeded)
		{
			IOSNativePopUpManager.showMessage("Posting example", "Post Success!");
		}

		if (result.IsFailed)
		{
			IOSNativePopUpManager.showMessage("Positng example", "Post Failed :(\n" + result.Error);
		}
	}

	public void RestorePurchases()
	{
		IOSInAppPurchaseManager.instance.restorePurchases();
	}

	public void SwitchPlatformButtons()
	{
	}

	/// <summary>
	/// Works like closeButtonClick, but the finish callback also opens the language selection popup
	/// just before this popup is destroyed.
	/// </summary>
	public void SwitchLanguage()
	{
		UserData.SaveUserData(UserData.Uid, String.Empty);

		Debug.Log("savedData sound:" + UserData.SoundOn);

		EventDelegate eventDelegate = new EventDelegate(() =>
		{
			if (GameManager.CurrentDarkBGCanvas != null)
				GameManager.CurrentDarkBGCanvas.SetActive(false);

			PopupsManager.IsPopupShown = false;

			if (LobbyGui.Instance != null)
			{
				LobbyGui.Instance.DeactivateAll(true, UserData.GetCurrentMethod());
			}

			PopupsManager.ShowSelectLanguagePopup(null, null);
			UnityEngine.Object.Destroy(gameObject);
		});

		gameObject.GetComponent<TweenScale>().onFinished.Add(eventDelegate);
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}
}
