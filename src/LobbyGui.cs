/*
 * Handles the lobby's buttons and social features. Start publishes Instance, starts
 * VisualEventsQueue and schedules ActivateAll after two seconds. It then re-registers the dark
 * background and canvases with GameManager, requests achievements when no login page is present,
 * hides web and listed objects, and finally raises the static LobbyGUIStart action. Most button
 * handlers open a popup, queue a request on NetworkRequests.GlobalNetQueue with a response
 * handler, or store a scene name and load the preloader. Facebook invites are tallied in shared
 * counters that a coroutine waits on.
 */
using Facebook;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using TMPro;

public class LobbyGui : MonoBehaviour
{
    public static LobbyGui Instance;
    public ScrollRect LevelsScrollRect;
    public ScrollRect LevelsScrollRectWeb;

    /// <summary>
    /// Invoked at the end of Start, if any handler is attached, so other code can react once the
    /// lobby GUI is set up.
    /// </summary>
    public static Action LobbyGUIStart;
    public Button StoreButton;
    public Button TimeBonusBtn;
    public List<Button> Sales;
    public Button FreeCoinsBtn;
    public Button AchivBtn;
    public Button OptionsBtn;
    public GameObject DarkBG;
    public Camera cam;

    /// <summary>
    /// Receives the user status responses requested by CheatLevelClick and supplies the coins label
    /// for the invited-friends popup.
    /// </summary>
    public Lobby Lobby;


    public GameObject SocialPanelParent;
    public GameObject SocialBanner;

    public GameObject CanvasRoot;
    public GameObject DarkBGCanvas;

    public List<float> PagePositions;
    /// <summary>
    /// The three invite counters are shared by LogCallback, ResultProcesser1 and
    /// WaitAndShowInvited. The total is the number of friends chosen, the counter counts answered
    /// requests whether they succeeded or not, and the successful count holds those the server
    /// accepted.
    /// </summary>
    private int _succesfulinvites = 0;
    private int _invitescounter = 0;
    private int _totalfriendschosen = 0;

    private int _currentPage = 0;
    private bool LeftBorder = false;
    private bool RightBorder = false;

    private int _maxPages = 3;
    /// <summary>
    /// Cleared by StopCheck and set again by StartCheck 0.2 seconds after each scroll button press.
    /// </summary>
    private bool _checkBounds = true;
    /// <summary>
    /// Horizontal velocity handed to the scroll rect: ScrollRight uses it negated, ScrollLeft as
    /// is.
    /// </summary>
    private float ScrollAmount = 8000f;


    private Timer timer;
    public GameObject[] TurnOffForWeb;
    public GameObject[] TurnOffForMobile;
    public GameObject FacebookBG;
    public GameObject FacebookScrollR;
    public GameObject FacebookScrollL;
    public GameObject MobileScroll;
    public GameObject WebScroll;

    public TextMeshProUGUI DetectedLanguage;


    public void DeactivateAll(bool flag, string callingMethod)
    {
    }

    public void ActivateAll()
    {
        Debug.Log("Activate all called");
        DeactivateAll(true, "ActivateAll");
    }

    void Start()
    {
        // The queue must exist before the AllSlotsSaleEvent below is added to it.
        VisualEventsQueue = new GameEventsQueue();
        StartCoroutine(VisualEventsQueue.ProcessQueue());

        Instance = this;
        DeactivateAll(false, "Start");

        // A timer calls ActivateAll once, two seconds later, pairing with the DeactivateAll(false,
        // ...) call just before.
        timer = Timer.CreateTimer("Timer");
        timer.AddAction(() => ActivateAll(), 2);
        timer.StartTimer();

        // Overwrites the values Lobby.Awake set, using this object's own DarkBG field.
        GameManager.CurrentDarkBG = DarkBG;
        GameManager.CurrentDarkBGCanvas = DarkBGCanvas;
        GameManager.CurrentCanvasRoot = CanvasRoot;


        if (!UserData.IsLoginPagePresent)
        {
            // AchievementNumbers is created empty if it is missing, before the achievements
            // request is queued.
            if (AchievementsManager.AchievementNumbers == null)
            {
                AchievementsManager.AchievementNumbers = new List<int>();
            }

            NetworkRequestEvent nqr = new NetworkRequestEvent(true, "user/achievments", new string[] { });
            nqr.ResponceReseived += AchievementsManager.AchievementsHandler;
            NetworkRequests.GlobalNetQueue.AddEvent(nqr);
        }

        if (OffersManager.AllSlotsOpen)
        {
            VisualEventsQueue.AddEvent(new AllSlotsSaleEvent());
            UserData.SaveUserData(UserData.Uid);
        }


        // Objects in TurnOffForMobile are hidden on every run; no platform check is made here.
        foreach (var lvle in TurnOffForMobile)
        {
            lvle.SetActive(false);
        }

        FacebookBG.SetActive(false);
        WebScroll.SetActive(false);
        FacebookScrollR.SetActive(false);
        FacebookScrollL.SetActive(false);

        // WebScroll is deactivated and then destroyed, so it is gone from the scene after this
        // frame.
        Destroy(WebScroll);

        if (LobbyGUIStart != null)
        {
            LobbyGUIStart();
        }
    }

    /// <summary>
    /// Resets the popup flag so TryItClick can open popups, then checks the Facebook login now and
    /// every two seconds after an initial two-second delay.
    /// </summary>
    void Awake()
    {
        PopupsManager.IsPopupShown = false;
        CheckFBConnect();

        InvokeRepeating("CheckFBConnect", 2, 2);

        DebugConsole.Log("Detecting quality" + Screen.width + "  " + Screen.height);
    }
    /// <summary>
    /// The banner is shown only while Facebook is initialized and the user is not logged in; before
    /// initialization it keeps its current state.
    /// </summary>
    void CheckFBConnect()
    {
        
        if (FB.IsInitialized)
        {
            if (!FB.IsLoggedIn)
            {
                SocialBanner.SetActive(true);
            }
            else
            {
                SocialBanner.SetActive(false);
            }
        }
    }
    public void UserInfoCallback(FBResult fbresult)
    {
        var response = SimpleJSON.JSON.Parse(fbresult.Text);
    }
    /// <summary>
    /// Queues two requests whose responses both go to Lobby.resultProcesser, adding first a level
    /// cheat and then a user status read; the status request carries one empty parameter string.
    /// </summary>
    public void CheatLevelClick()
    {
        NetworkRequestEvent nqr = new NetworkRequestEvent(true, "cheat/index", new string[] { "name=level" });
        nqr.ResponceReseived += Lobby.resultProcesser;
        NetworkRequests.GlobalNetQueue.AddEvent(nqr);


        NetworkRequestEvent nqr2 = new NetworkRequestEvent(true, "user/status", new string[] { "" });
        nqr2.ResponceReseived += Lobby.resultProcesser;
        NetworkRequests.GlobalNetQueue.AddEvent(nqr2);        
    }

    public void DeleteSaveClick()
    {
        UserData.EraseUserData();
    }

    public void LobbyOptionsClick()
    {
        DeactivateAll(false, UserData.GetCurrentMethod());

        PopupsManager.ShowOptionsPopup();
    }

    /// <summary>
    /// The response feeds AchievementsHandler and then the list popup, since multicast handlers run
    /// in the order they were added.
    /// </summary>
    public void LobbyAchivClick()
    {
        if (GameManager.CurrentDarkBGCanvas != null)
        {
            GameManager.CurrentDarkBGCanvas.SetActive(true);
        }

        DeactivateAll(false, UserData.GetCurrentMethod());
		
		NetworkRequestEvent nqr = new NetworkRequestEvent(true, "user/achievments", new string[] { });
		nqr.ResponceReseived += AchievementsManager.AchievementsHandler;
		nqr.ResponceReseived += PopupsManager.ShowAchievementListPopup;
		NetworkRequests.GlobalNetQueue.AddEvent(nqr);
    }
    public void LobbyShopClick()
    {
        PopupsManager.ShowShopPopup(ShopPage.Coins);
    }

    /// <summary>
    /// LogCallback receives the friends the user picks and queues one social/invoice request for
    /// each; FBGiftClick uses the same flow with a gift message.
    /// </summary>
    public void FBInviteClick()
    {
        FacebookDelegate callback = LogCallback;
        FB.AppRequest("Check out this game!", null, null, null, null, "", "", callback);
    }

    public void FBGiftClick()
    {
        FacebookDelegate callback = LogCallback;
        FB.AppRequest("You have been gifted a goin chest!", null, null, null, null, "", "", callback);
    }

    /// <summary>
    /// Loads the collect-gift popup prefab from Resources and makes it a child of this object;
    /// setting transform.parent keeps the popup's world position.
    /// </summary>
    public void FBChestClick()
    {
        GameObject ChestCollect = (GameObject)Instantiate(Resources.Load("UI/PopUpNew/CollectGiftPopUp"));
        ChestCollect.transform.parent = gameObject.transform;
    }

    public void FreeCoinsClick()
    {

    }
    /// <summary>
    /// Opens the unlock popup for the tile's LevelToUnlock and SlotID only when no other popup is
    /// shown; a null tile is only logged.
    /// </summary>
    public void TryItClick(LobbyLevelLoader lll)
    {
        if (lll == null)
        {
            Debug.Log("LLL is null!");
            return;
        }

        if (!PopupsManager.IsPopupShown)
            PopupsManager.ShowUnlockLevelPopup(lll.LevelToUnlock, lll.SlotID);
    }

    public void LockedLevelClick(int level, int slotid)
    {
    }

    /// <summary>
    /// The guest check must come before the assignment below, which replaces the login type it
    /// tests. The status is cleared and data saved before the preloader loads with the login page
    /// as its target.
    /// </summary>
    public void FBLoginBannerClick()
    {
		if(UserData.LoginType == UserData.LoginTypes.Guest)
		{
			FacebookSlot.CloneGuest = true;
		}
		
        UserData.LoginType = UserData.LoginTypes.Facebook;
        UserData.LastUserStatus = null;
		UserData.SaveUserData(UserData.Uid);
        PreloaderLevelName.LevelName = UserData.LoginPageName;

        Application.LoadLevel("PreloaderPage");
    }

    private void OnFBLoginOver(bool result)
    {
    }
    public void FBTestPopup()
    {
    }
    /// <summary>
    /// For each friend id in the response's "to" array, queues a social/invoice request answered by
    /// ResultProcesser1. It then records the total and starts WaitAndShowInvited: with two friends
    /// picked, two requests are queued and the total is set to 2.
    /// </summary>
    private void LogCallback(FBResult result)
    {
        DebugConsole.Log("FB invite callback");
        DebugConsole.Log(result.Text);
        var response = SimpleJSON.JSON.Parse(result.Text);
        DebugConsole.LogError("Logging invited friend IDs!");
        for (int i = 0; i < response["to"].Count; i++)
        {
            // ToString gives the JSON form with surrounding quotes, which Replace strips, so "123"
            // in quotes becomes 123.
            DebugConsole.Log("Invited Friend ID: " + response["to"][i].ToString().Replace("\"", ""));

            NetworkRequestEvent nqr = new NetworkRequestEvent(true, "social/invoice", new string[] { "ext_id=" + response["to"][i].ToString().Replace("\"", "") });
            nqr.ResponceReseived += ResultProcesser1;
            NetworkRequests.GlobalNetQueue.AddEvent(nqr);
        }
        _totalfriendschosen = response["to"].Count;
        StartCoroutine("WaitAndShowInvited");
    }

    /// <summary>
    /// Waits frame by frame until every invoice request has been answered, shows the popup if at
    /// least one succeeded, then resets all three counters for the next invite. With no friends
    /// chosen, both values are 0 and it finishes at once without a popup.
    /// </summary>
    private IEnumerator WaitAndShowInvited()
    {
        while (_invitescounter != _totalfriendschosen)
        {
            yield return null;
        }

        if (_succesfulinvites > 0)
        {
            PopupsManager.ShowFriendInvitedPopup(Lobby.CoinsLabel.GetComponent<UILabel>(), _succesfulinvites);
        }

        _succesfulinvites = 0;
        _invitescounter = 0;
        _totalfriendschosen = 0;
    }

    /// <summary>
    /// Counts every response toward _invitescounter, including a null one, which goes to the
    /// exception handler first; only a true success flag adds to _succesfulinvites. Counting
    /// failures too lets WaitAndShowInvited reach the total.
    /// </summary>
    public void ResultProcesser1(SimpleJSON.JSONNode requestResult)
    {
        if(requestResult == null)
        {
            ExceptionsHandler.FacebookInvoiceException();
            _invitescounter++;
            return;
        }

        DebugConsole.Log(requestResult.ToString());
        if (requestResult["success"].AsBool)
        {
            _succesfulinvites++;
        }
        _invitescounter++;
    }
    /// <summary>
    /// Sets the velocity directly and pauses the bound check for 0.2 seconds through a delayed
    /// StartCheck; ScrollLeft does the same with the opposite sign.
    /// </summary>
    public void ScrollRight()
    {
        LevelsScrollRect.velocity = new Vector2(-ScrollAmount, 0);
        StopCheck();
        Invoke("StartCheck", 0.2f);

    }
    public void ScrollLeft()
    {
        LevelsScrollRect.velocity = new Vector2(ScrollAmount, 0);
        StopCheck();
        Invoke("StartCheck", 0.2f);
    }

    public void ScrollLeftEnd()
    {

    }
    public void ScrollRightEnd()
    {

    }
    /// <summary>
    /// Halts the scroll and turns the bound check off with no timed restart.
    /// </summary>
    public void StopMovement()
    {
        Debug.LogError("Stopmovement");
        LevelsScrollRect.velocity = new Vector2(0, 0);
        StopCheck();
    }
    public void StartCheck()
    {
        _checkBounds = true;
    }
    public void StopCheck()
    {
        _checkBounds = false;
    }
    void Update()
    {
        if (!_checkBounds) return;
    }

    /// <summary>
    /// AddCoins, AddGems and AddBoosters each queue cheat/index with a name parameter. On a
    /// reported success they add a fixed amount locally: 1000000 coins, 1000 gems, or 10 of each of
    /// the four boosters.
    /// </summary>
    public void AddCoins()
    {
        NetworkRequestEvent nqr = new NetworkRequestEvent(true, "cheat/index", new string[] { "name=balance" });
        nqr.ResponceReseived += AddCoinsResultProcesser;
        NetworkRequests.GlobalNetQueue.AddEvent(nqr);
    }
	
	 public void AddGems()
    {
        NetworkRequestEvent nqr = new NetworkRequestEvent(true, "cheat/index", new string[] { "name=gems" });
        nqr.ResponceReseived += AddGemsResultProcesser;
        NetworkRequests.GlobalNetQueue.AddEvent(nqr);
    }
	
	public void AddBoosters()
	{
		NetworkRequestEvent nqr = new NetworkRequestEvent(true, "cheat/index", new string[] { "name=boosters" });
        nqr.ResponceReseived += AddBoostersResultProcesser;
        NetworkRequests.GlobalNetQueue.AddEvent(nqr);
	}
	
	public void ShareTest()
	{
		FacebookSlot.ShareButton("LevelUp");
        DebugConsole.LogError("trying to post on wall...");
        if (FB.IsLoggedIn)
        {

        }
		
		ShowcaseManager.MonetizationEventAdd(100500, 4.989999771118164, "500900");
	}
	
    private void AddCoinsResultProcesser(SimpleJSON.JSONNode result)
    {
        if (result["success"].AsBool)
        {
            UserData.Balance += 1000000;
        }
    }
	
	private void AddGemsResultProcesser(SimpleJSON.JSONNode result)
    {
        if (result["success"].AsBool)
        {
			Debug.LogError("success!");
            UserData.Gems += 1000;

        }
		else
		{
			Debug.LogError("failed!");
		}
    }
	
	private void AddBoostersResultProcesser(SimpleJSON.JSONNode result)
    {
        if (result["success"].AsBool)
        {
            UserData.BoosterX2 += 10;
			UserData.BoosterX3 += 10;
			UserData.BoosterX4 += 10;
			UserData.BoosterX5 += 10;
        }
    }
    /// <summary>
    /// Opens the language popup with both arguments null.
    /// </summary>
    public void SwitchLanguage()
    {
        PopupsManager.ShowSelectLanguagePopup(null, null);
    }

    public void TestPopup()
    {
        Application.LoadLevel("UM_NotificationsExample");
    }

    /// <summary>
    /// Shows the device's system language enum name, such as English, not the language chosen in
    /// the game.
    /// </summary>
    public void DetectLanguage()
    {
        DetectedLanguage.text = Application.systemLanguage.ToString();
    }

    public void ShowShopGems()
    {
        PopupsManager.ShowShopPopup(ShopPage.Gems);
    }

    /// <summary>
    /// Deletes every PlayerPrefs key; DeleteSaveClick instead goes through UserData.EraseUserData.
    /// </summary>
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Created and started in Start; events such as AllSlotsSaleEvent are queued into it.
    /// </summary>
    public GameEventsQueue VisualEventsQueue;

}
