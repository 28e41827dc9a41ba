/*
 * Drives the lobby scene. On Awake it registers its dark background and canvases with GameManager,
 * marks the game state as Lobby, loads saved user data and fills the labels and level tiles
 * through InitGUI. Start then publishes the static Instance, starts processing Gq and, on the
 * first run only, posts the current locale to the server. Each level tile moves from locked to
 * download to play according to slot lists in UserData. InitGUI runs again whenever
 * resultProcesser accepts a fresh user status, and sale banners are toggled by CheckSales.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine.UI;

public class Lobby : MonoBehaviour {

    /// <summary>
    /// Assigned in Start rather than Awake, so it refers to this lobby only after Start has run;
    /// before that it may hold null or an earlier instance.
    /// </summary>
    public static Lobby Instance;

	public UIManager SceneUIManager;
	/// <summary>
	/// Tiles are addressed by slot number minus one in InitGUI, so slot 1 is Levels[0]; UnlockLock
	/// instead takes the 0-based index directly.
	/// </summary>
	public List<LobbyLevelLoader> Levels;
    public List<LobbyLevelLoader> LevelsWeb;
    public GameObject DarkBG;

	public TextMeshProUGUI CoinsLabel;
    public TextMeshProUGUI PointsLabel;
    public TextMeshProUGUI GemsLabel;
    public Button GemsButton;
	public TextMeshProUGUI LevelTag;

	public List<GameObject> AllSales;
    public GameObject NewcomerSaleTimer;

	int VersionToLoad;
	AsyncOperation AsyncOp;

    public TextMeshProUGUI PurschaseDebug;

    public GameEventsQueue Gq = new GameEventsQueue();

    /// <summary>
    /// True while the tile buttons are clickable; it guards DisableLevelClicks and
    /// EnableLevelClicks so a repeated call of the same one does nothing.
    /// </summary>
    private bool LevelClicksState = true;



    void Start()
    {
        Instance = this;

        AWSMobileController.LobbyFirstEnter();

        // Starts the coroutine that works through Gq for as long as this behaviour runs.
        StartCoroutine(Gq.ProcessQueue());

        // The locale is sent only when no login page is present, and only once: the flag is set
        // and saved right after queuing, so later lobby visits skip this block even before the
        // server answers.
        if (!UserData.IsLoginPagePresent)
        {
            if (!UserData.IsSetLocaleFirstRun)
            {
                Debug.Log("Locale not set, first run");

                NetworkRequestEvent nqr = new NetworkRequestEvent(true, "user/setLocale", new string[] { "locale=" + LocalizationSettings.CurrentLanguage.StringLanguage });
                // The server's answer is only written to the debug console as a warning.
                nqr.ResponceReseived += DebugConsole.LogWarning;
                NetworkRequests.GlobalNetQueue.AddEvent(nqr);

                UserData.IsSetLocaleFirstRun = true;
                UserData.SaveUserData(UserData.Uid);
            }
        }
        

       
    }
    public int GiftsCount = 0;
    /// <summary>
    /// Stores the number of entries under the response's "data" node in GiftsCount.
    /// </summary>
    private void GiftListCallback(SimpleJSON.JSONNode requestResult)
    {
        int count = requestResult["data"].Count;
        GiftsCount = count;
        
    }

    void Awake()
    {
        GameManager.CurrentDarkBG = DarkBG;
        // Both canvases come from a LobbyGui on the same GameObject; LobbyGui.Start later assigns
        // these GameManager fields again from its own references.
        GameManager.CurrentDarkBGCanvas = GetComponent<LobbyGui>().DarkBGCanvas;
        GameManager.CurrentCanvasRoot = GetComponent<LobbyGui>().CanvasRoot;

        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.Lobby;

        FacebookSlot.LoginInProgress = false;
        // User data must be loaded before InitGUI, which reads sound, balance, points, level and
        // slot lists from it.
        UserData.LoadUserData();
        UserData.LevelName = "Lobby";

        InitGUI();

        CoinsLabel.GetComponent<UILabel>();
        

    }

    /// <summary>
    /// Each tile is first reset to its locked state, then moved to the download state for each open
    /// slot and to the play state if its slot id is among LoadedSlots; the last call on a tile sets
    /// its final state.
    /// </summary>
    public void InitGUI()
    {
        // The global audio pause follows the saved sound setting.
        if (UserData.SoundOn == false)
        {
            AudioListener.pause = true;
        }
        if (UserData.SoundOn == true)
        {
            AudioListener.pause = false;
        }

        if (CoinsLabel != null)
        {
            CoinsLabel.text = UserData.Balance.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        }
        if (PointsLabel != null)
        {
            PointsLabel.text = UserData.Points + "/" + UserData.PointsTolvlup;
        }
        
        if (LevelTag != null)
        {
            LevelTag.text = UserData.Level.ToString();
        }

        // With limited slots, the open slots come from PreviousSlots and TmpSlots, both 1-based:
        // slot 3 updates Levels[2], and a slot number past the end of Levels, such as 12 with 11
        // tiles, is skipped.
        if (!OffersManager.AllSlotsOpen)
        {
            foreach (LobbyLevelLoader lvl in Levels)
            {
                lvl.StateManager.SetLockState(lvl.LevelToUnlock);
            }

            if (UserData.PreviousSlots != null)
            {
                foreach (int slot in UserData.PreviousSlots)
                {
                    if (slot - 1 >= Levels.Count) continue;

                    Levels[slot - 1].StateManager.SetDownloadState();
                    if (UserData.LoadedSlots.Contains(SlotManager.GetSlotIdByName(Levels[slot - 1].LevelName)))
                    {
                        Levels[slot - 1].StateManager.SetPlayState();
                    }
                }
            }
            if (UserData.TmpSlots != null)
            {
                foreach (int slot in UserData.TmpSlots)
                {
                    if (slot - 1 >= Levels.Count) continue;

                    Levels[slot - 1].StateManager.SetDownloadState();
                    if (UserData.LoadedSlots.Contains(SlotManager.GetSlotIdByName(Levels[slot - 1].LevelName)))
                    {
                        Levels[slot - 1].StateManager.SetPlayState();
                    }
                }
            }
        }

        else //Все слоты доступны
        {
            // Slot numbers 1 to 11 are all opened; with fewer tiles, the extra numbers are skipped
            // by the bound check below.
            List<int> levels = new List<int> {1, 2, 3, 4, 5, 6, 7, 8, 9,10,11 };

            foreach (LobbyLevelLoader lvl in Levels)
            {
                lvl.StateManager.SetLockState(lvl.LevelToUnlock);
            }

            foreach (int lvl in levels)
            {
                if (lvl - 1 >= Levels.Count) continue;

                Levels[lvl - 1].StateManager.SetDownloadState();
                if (UserData.LoadedSlots.Contains(SlotManager.GetSlotIdByName(Levels[lvl - 1].LevelName)))
                {
                    Levels[lvl - 1].StateManager.SetPlayState();
                }
            }
            // The first tile is put into the play state even when its slot is not in LoadedSlots.
            Levels[0].StateManager.SetPlayState();
            Debug.Log("GUI Init Over");
            
        }

        CheckSales();
    }

    /// <summary>
    /// Handles user status responses, including those queued by LobbyGui.CheatLevelClick. A null
    /// result goes to the exception handler. A result whose data carries a status updates UserData,
    /// takes the slot list from AvailableStages and redraws the tiles through InitGUI. Any other
    /// result is ignored.
    /// </summary>
    public void resultProcesser(SimpleJSON.JSONNode requestResult)
    {
        if (requestResult == null)
        {
            ExceptionsHandler.UserStatusException();
            return;
        }
        if (requestResult["data"]["status"] != null)
        {
            UserData.UserStatusResultHandler(requestResult);
            UserData.Slots = UserData.AvailableStages;
            // The list constructor makes PreviousSlots a separate copy, so later changes to Slots
            // do not alter it.
            UserData.PreviousSlots = new List<int>(UserData.Slots);
            InitGUI();
        }
    }

    /// <summary>
    /// Takes a 0-based index into Levels, unlike the 1-based slot numbers in InitGUI: UnlockLock(0)
    /// opens the first tile.
    /// </summary>
    public void UnlockLock(int level)
    {
        Debug.Log("Unlocking level:" + level);
        Levels[level].StateManager.SetDownloadState();
        if (UserData.LoadedSlots.Contains(SlotManager.GetSlotIdByName(Levels[level].LevelName)))
        {
            Levels[level].StateManager.SetPlayState();
        }
    }

    /// <summary>
    /// Every tile's GameObject must carry a Button component, since its interactable flag is
    /// switched here and in EnableLevelClicks.
    /// </summary>
    public void DisableLevelClicks()
    {
        if (LevelClicksState)
        {
            LevelClicksState = false;

            if (DarkBG != null)
            {
                DarkBG.SetActive(true);
            }
            foreach (var l in Levels)
            {
                l.gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }

    public void EnableLevelClicks()
    {
        if (!LevelClicksState)
        {
            LevelClicksState = true;

            if (DarkBG != null)
            {
                DarkBG.SetActive(false);
            }
            foreach (var l in Levels)
            {
                l.gameObject.GetComponent<Button>().interactable = true;
            }
        }
    }

    /// <summary>
    /// Activates only the sale object whose SalesTimer.TimerFor equals OffersManager.ActiveSaleName
    /// and hides the rest, skipping null entries. Each call creates a new timer that calls
    /// CheckSales again after one second, so the check repeats.
    /// </summary>
    public void CheckSales()
    {
        foreach (var sale in AllSales)
        {
            if (sale != null)
            {
                if (sale.GetComponent<SalesTimer>().TimerFor == OffersManager.ActiveSaleName)
                {
                    sale.SetActive(true);
                }

                else
                {
                    sale.SetActive(false);
                }
            }
        }

        Timer t = Timer.CreateTimer("Timer");
        t.AddAction(() => CheckSales(), 1);
        t.StartTimer();
    }

    public void CallAwsEvent(int chip, int gem)
    {
    }

    /// <summary>
    /// Forces a full garbage collection when the frame count is a multiple of 240. FixedUpdate can
    /// run zero or several times in one frame, so a given frame may get no collection or more than
    /// one.
    /// </summary>
    void FixedUpdate()
    {
        if (Time.frameCount % 240 == 0)
        {
            GC.Collect();
        }
    }

    /// <summary>
    /// Stores the wheel scene name in PreloaderLevelName, then loads the preloader scene;
    /// LobbyGui.FBLoginBannerClick follows the same pattern.
    /// </summary>
    public void DailyBonusClick()
    {
        PreloaderLevelName.LevelName = "wheel_of_fortune";
        Application.LoadLevel("PreloaderPage");
    }
    /// <summary>
    /// Loads the wheel scene directly instead of going through the preloader.
    /// </summary>
    IEnumerator StartDownloadDailyBonus()
    {
        Application.LoadLevel("WheelOfFortune");
        yield return null;
    }

}
