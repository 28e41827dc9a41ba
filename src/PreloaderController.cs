/*
 * Drives the loading screen between scenes. On Start it tears down the previous UI and asset
 * bundle. For the lobby it fetches the user status (unless one is cached) and copies it into
 * UserData. Every path then goes through ProceedWithLoad, which either requests offers (continuing
 * in PreloaderOffersHandler) or calls LoadLevelNow, and that starts LoadLevelFromBundle or
 * LoadLevelInvoke. State is shared through the static PreloaderLevelName (LevelName, URL, AB,
 * LoadFromServer) and UserData, while Update drives the progress bar and returns to the login page
 * if scene loading stalls.
 */
using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine.UI;
using UniLinq;
using Assets.Src.Core;

public class PreloaderController : MonoBehaviour
{
    public bool SilentLoad;
    public bool Hidden;

    public GameObject PreloaderShine;
    public GameObject ProgressBar;
    public GameObject ProgressShine;
    public GameObject PreloaderBGObject;
    public ParticleSystem LoadEffect;
    public ParticleEmitter LoadEmitter;

    public Image PreloaderBG;

    public Sprite[] SlotsBackgrounds;

    public Image SavedImage;

    /// <summary>
    /// Set to true once PreloaderOffersHandler has processed an offers response; static, so it
    /// outlives this preloader instance.
    /// </summary>
    public static bool OfferResponceGot = false;

    /// <summary>
    /// Assigned only in LoadLevelInvoke; while it is null, Update skips the stall check and the
    /// scene progress display.
    /// </summary>
    AsyncOperation AsyncOp;

    /// <summary>
    /// Starts at -1, outside the 0..1 progress range, so the first sample Update takes always
    /// counts as a change.
    /// </summary>
    float oldprogress=-1;
    bool _unloaded;
    int simulationscounter;

    NetworkRequestEvent nre;

    /// <summary>
    /// Added to the build version to form the bundle cache version; stays 1 if SlotInfo.json fails
    /// to download.
    /// </summary>
    int VersionToLoad = 1;
    /// <summary>
    /// Written by LoadLevelFromBundle while the bundle downloads; Update shows it only while it is
    /// strictly between 0 and 1.
    /// </summary>
    private float downloadProgress;
    /// <summary>
    /// On slot Reload
    /// </summary>

    void Reload()
    {
        // Runs only through Invoke from Update after ten seconds without scene progress.
        Debug.LogError("Progress has not changed for 10 seconds, falling back to main menu");
        Application.LoadLevel(UserData.LoginPageName);
    }


    void Start()
    {
        // Drops requests queued by the previous scene; LoadLevelInvoke later waits for this queue
        // to empty, so leftovers would delay the scene change.
        NetworkRequests.GlobalNetQueue.Events.Clear();

        if (UserData.Uid != 0)
        {
            UnityAnalytics.SetUserInfo(UserData.Uid.ToString());
        }
        // Hidden preloaders remove every UIRoot in the scene.
        if (Hidden)
        {
            //destroy main canvas
            UIRoot[] roots = FindObjectsOfType<UIRoot>();
            foreach (UIRoot root in roots)
            {
                Destroy(root.gameObject);
            }
        }

        // With a screenshot image assigned, the last screenshot is kept on screen while the
        // previous canvas is destroyed.
        if (SavedImage != null)
        {
            SavedImage.sprite = Utility.LastScreenshot;
            if (GameManager.CurrentCanvasRoot != null)
            {
                Destroy(GameManager.CurrentCanvasRoot.gameObject);
            }
        }
        GameManager.ClearEveryReference();

        // Runs after ClearEveryReference so assets held only by those references can be freed.
        Resources.UnloadUnusedAssets();

        if (PreloaderLevelName.LevelName != "Lobby")
        {
            if (PreloaderShine != null)
            {
                PreloaderShine.SetActive(false);
            }
        }

        Debug.Log("Preloader: " + PreloaderLevelName.LevelName);
        if (PreloaderLevelName.AB != null)
        {
            // Unload(true) also unloads objects that were loaded from the previous level's bundle.
            PreloaderLevelName.AB.Unload(true);
        }


        // Only slot levels get the custom background, and only when PreloaderBG is assigned; it is
        // parented under the object named Panel1 and replaces PreloaderBGObject.
        if (SlotManager.SlotNames.Contains(PreloaderLevelName.LevelName) && PreloaderBG != null)
        {
            DebugConsole.LogWarning(PreloaderLevelName.LevelName);
            int slotNum = SlotManager.GetSlotIdByName(PreloaderLevelName.LevelName);

            if (PreloaderLevelName.PreloaderImageGO != null)
            {
                PreloaderBGObject.SetActive(false);
                GameObject GO = Instantiate(PreloaderLevelName.PreloaderImageGO) as GameObject;
                GO.transform.parent = GameObject.Find("Panel1").transform;
                GO.transform.localPosition = Vector3.zero;
                GO.transform.localScale = Vector3.one;

            }
            else
            {
                Debug.LogError("PreloaderImageGO == null!");
            }
        }

        if (PreloaderLevelName.LevelName == "Lobby")
        {
            // A cached status skips both the status and the showcase requests.
            if (UserData.LastUserStatus == null)
            {
                nre = new NetworkRequestEvent(true, "user/status", new string[] { string.Empty });
                nre.ResponceReseived += UserStatusResultHandler;
                NetworkRequests.GlobalNetQueue.CurrentEvent.IsActive = false;
                NetworkRequests.GlobalNetQueue.AddEvent(nre);

                NetworkRequestEvent nreS = new NetworkRequestEvent(true, "shop/showcase");
                nreS.ResponceReseived += ShowcaseManager.ShowcaseHandler;
                NetworkRequests.GlobalNetQueue.AddEvent(nreS);


            }
            else
            {
                // A null argument makes the handler log an error and call ProceedWithLoad at once;
                // the cached status is not re-applied to UserData.
                UserStatusResultHandler(null);
            }
        }
        else
        {
            ProceedWithLoad();
        }
    }



    void ProceedWithLoad()
    {
        // Example: last check 7 hours ago gives 7 ≥ 6, so offers are requested and loading resumes
        // in PreloaderOffersHandler; 3 hours goes straight to LoadLevelNow.
        TimeSpan ts = DateTime.Now.Subtract(UserData.SalesCheckLastTime);
        double hoursToCheck = 6;
        if (ts.TotalHours >= hoursToCheck)//hours to check for new sales
        {
            Debug.LogError("=================Time to check for new sales!====================");
            NetworkRequestEvent ev = new NetworkRequestEvent(true, "user/offers");
            ev.ResponceReseived += OffersManager.OffersHandler;
            ev.ResponceReseived += PreloaderOffersHandler;
            NetworkRequests.GlobalNetQueue.CurrentEvent.IsActive = false;
            NetworkRequests.GlobalNetQueue.AddEvent(ev);
            // The check time is saved when the request is queued, not when its response arrives.
            UserData.SalesCheckLastTime = DateTime.Now;
            UserData.SaveUserData(UserData.Uid);
        }
        else
        {
            LoadLevelNow();
        }
    }

    void LoadLevelNow()
    {
        Debug.Log("Proceeding with load");
        // Adds FirstSlotToLoad + 1 only if absent, so repeated loads leave one entry; a
        // FirstSlotToLoad of -1 adds 0.
        if (!UserData.LoadedSlots.Contains(UserData.FirstSlotToLoad + 1))
        {
            UserData.LoadedSlots.Add(UserData.FirstSlotToLoad + 1);
        }
        UserData.SaveUserData(UserData.Uid);
        // Runs at most once: NotFirstLoad is saved as true, then the first slot is chosen and
        // LoadFromServerOrCache reopens a preloader scene, so this instance loads nothing itself.
        if ((UserData.FirstSlotToLoad != -1) && !UserData.NotFirstLoad)
        {
            UserData.NotFirstLoad = true;
            UserData.SaveUserData(UserData.Uid);
            PreloaderLevelName.LevelName = SlotManager.SlotNames[UserData.FirstSlotToLoad];
            PreloaderLevelName.LoadFromServerOrCache(PreloaderLevelName.LevelName, 0, true);
            return;
        }


        // The flag is cleared after the coroutine starts, so a later preloader does not download
        // again unless BundleLevelName sets it anew.
        if (PreloaderLevelName.LoadFromServer)
        {
            StartCoroutine(LoadLevelFromBundle());
            PreloaderLevelName.LoadFromServer = false;
            return;
        }

        // An empty URL means the scene is loaded by name without a bundle; otherwise the bundle is
        // fetched first.
        if (PreloaderLevelName.URL == string.Empty)
        {
            StartCoroutine(LoadLevelInvoke());
        }
        else
        {
            StartCoroutine(LoadLevelFromBundle());
        }
    }

    void UserStatusResultHandler(JSONNode requestResult)
    {
        if (requestResult == null)
        {
            Debug.LogError("user status is null");
            ProceedWithLoad();
            return;
        }


        UserData.LastUserStatus = requestResult;
        // An unsuccessful status sends the user to the login page and stops the load chain.
        if (!requestResult["success"].AsBool)
        {
            Application.LoadLevel(UserData.LoginPageName);
        }
        else
        {
            DebugConsole.LogError("Init handler called!");

            UserData.BoosterX2 = requestResult["data"]["status"]["booster"]["available"]["x2"].AsInt;
            UserData.BoosterX3 = requestResult["data"]["status"]["booster"]["available"]["x3"].AsInt;
            UserData.BoosterX4 = requestResult["data"]["status"]["booster"]["available"]["x4"].AsInt;
            UserData.BoosterX5 = requestResult["data"]["status"]["booster"]["available"]["x5"].AsInt;
            // Example: 0 spins before and 5 now gives NewFreeSpins 5; 2 before and 5 now gives 3 +
            // 1 = 4; no increase leaves NewFreeSpins unchanged.
            int previousFreeSpins=UserData.FreeSpins;
            UserData.FreeSpins=requestResult["data"]["status"]["free_spins"].AsInt;
            int addedFreeSpins=UserData.FreeSpins-previousFreeSpins;
            if (addedFreeSpins>0 && previousFreeSpins==0)
            {
                UserData.NewFreeSpins=addedFreeSpins;
            }
            else if(addedFreeSpins>0 && previousFreeSpins!=0)
            {
                UserData.NewFreeSpins=addedFreeSpins+1;
            }

            if (UserData.FreeSpins>0)
            {
                UserData.FreeSpinsActive=true;
            }
            UserData.Maxbet = requestResult["data"]["status"]["bet"]["max"].AsInt;
            UserData.Maxlines = requestResult["data"]["status"]["lines"]["max"].AsInt;
            UserData.Lines = UserData.Maxlines;
            UserData.Bet = requestResult["data"]["status"]["bet"]["last"].AsInt;
            // A last bet of 0 from the server falls back to the first entry of SlotBase.BetList.
            if (UserData.Bet == 0)
            {
                UserData.Bet = SlotBase.BetList[0];
                // Split is only reassigned further down, so these checks read the value left from
                // before this response.
                if (UserData.Split == 2 && UserData.MinBetOn)
                {
                    UserData.Bet = SlotBase.BetList[0];
                }
                if (UserData.Split == 1 && UserData.MinBetOnSplit1)
                {
                    UserData.Bet = SlotBase.BetList[0];
                }
            }
            if (requestResult["data"]["status"]["booster"]["active"].AsBool)
            {
                // The active booster value from the status is sent back as the booster parameter.
                NetworkRequestEvent e2 = new NetworkRequestEvent(true, "bonus/switchBooster", new string[] { "booster=" + (string)requestResult["data"]["status"]["booster"]["active"] });
                NetworkRequests.GlobalNetQueue.AddEvent(e2);
            }
            UserData.BoosterActivate = string.Empty;

            UserData.Balance = requestResult["data"]["status"]["balance"].AsInt;
            UserData.Split = requestResult["data"]["split"].AsInt;
            Debug.LogError("SPLIT = " + UserData.Split);

            UserData.Points = requestResult["data"]["status"]["points"].AsInt;
            UserData.PointsTolvlup = requestResult["data"]["status"]["next_level"]["points"].AsInt;
            UserData.Gems = requestResult["data"]["status"]["gems"].AsInt;
            UserData.Level = requestResult["data"]["status"]["level"].AsInt;
            UserData.BonusTimer = requestResult["data"]["status"]["bonuses"]["periodic"]["time_left"].AsInt;

            UserData.PreviousSlots = new System.Collections.Generic.List<int>();
            // The same slots array fills both PreviousSlots here and Slots below.
            for (int i = 0; i < requestResult["data"]["status"]["slots"].Count; i++)
            {
                UserData.PreviousSlots.Add(requestResult["data"]["status"]["slots"][i].AsInt);
            }

            UserData.LastBet = requestResult["data"]["status"]["bet"]["last"].AsInt;
            UserData.LastLines = requestResult["data"]["status"]["lines"]["last"].AsInt;


            DailyBonusController.Time = requestResult["data"]["status"]["bonuses"]["daily"]["time"].AsInt;

            DailyBonusController.TimeLeft = requestResult["data"]["status"]["bonuses"]["daily"]["time_left"].AsInt;

            DailyBonusController.Multiplier = requestResult["data"]["status"]["bonuses"]["daily"]["multiplier"].AsInt;
            DailyBonusController.Paid = requestResult["data"]["status"]["bonuses"]["daily"]["paid"].AsBool;
            // The server's consecutive day number is shifted down by one, e.g. 3 becomes 2.
            DailyBonusController.DayNumber = requestResult["data"]["status"]["bonuses"]["consecutive"]["number"].AsInt - 1;
            DailyBonusController.IsNew = requestResult["data"]["status"]["bonuses"]["consecutive"]["is_new"].AsBool;
            // Records the local time at which these bonus timers were read.
            DailyBonusController.OurTime = System.DateTime.Now;
            UserData.Slots = new int[requestResult["data"]["status"]["slots"].Count];
            for (int i = 0; i < requestResult["data"]["status"]["slots"].Count; i++)
            {
                UserData.Slots[i] = requestResult["data"]["status"]["slots"][i].AsInt;
            }

            ProceedWithLoad();
        }
    }

    public IEnumerator LoadLevelInvoke()
    {
        // Waits one frame at a time until the global queue holds no events, so the status,
        // showcase and offers requests run before the scene changes.
        while (NetworkRequests.GlobalNetQueue.Events.Count != 0)
        {
            yield return null;
        }

        Debug.Log("Load level invoke with PreloaderLevelName:" + PreloaderLevelName.LevelName);

        // With no level name, nothing is loaded and the bar is simply shown full.
        if (PreloaderLevelName.LevelName != string.Empty)
        {
            AsyncOp = Application.LoadLevelAsync(PreloaderLevelName.LevelName);

            while (!AsyncOp.isDone)
            {
                yield return null;
            }

        }
        else
        {
            if (ProgressBar != null)
            {
                ProgressBar.GetComponent<UISlider>().value = 1;
            }
        }
    }

    public IEnumerator CheckIfDone()
    {
        // Needs AsyncOp to have been set by LoadLevelInvoke; logs once per pass until the load
        // completes.
        while (!AsyncOp.isDone)
        {

            yield return AsyncOp.isDone;
            Debug.LogError("not yet done");
        }
        Debug.Log("loading done");
    }

    public IEnumerator LoadLevelFromBundle()
    {
        Debug.Log("WARNING! LOADLEVELFROMBUNDLE CALLED!");
        WWW xmlWWW;
        // Bonus level names are cut back to the slot name, e.g. Slot3BonusGame1 loses BonusGame to
        // give Slot31, then its last character to give Slot3, so the slot's own SlotInfo.json is
        // used; this assumes a one-character bonus number.
        if (PreloaderLevelName.LevelName.Contains("BonusGame"))
        {
            string justLevelName = PreloaderLevelName.LevelName.Replace("BonusGame", string.Empty);
            justLevelName = justLevelName.Remove(justLevelName.Length - 1);
            Debug.LogError("Downloading data file: " + UserData.JSONResourcesURL + justLevelName + "/SlotInfo.json");
            xmlWWW = new WWW(UserData.JSONResourcesURL + justLevelName + "/SlotInfo.json");
        }
        else
        {
            Debug.Log("Downloading data file: " + UserData.JSONResourcesURL + PreloaderLevelName.LevelName + "/SlotInfo.json");
            xmlWWW = new WWW(UserData.JSONResourcesURL + PreloaderLevelName.LevelName + "/SlotInfo.json");
        }
        if (!PreloaderLevelName.LevelName.Contains("BonusGame") && SilentLoad)
        {
            Debug.LogError("Downloading data file: " + UserData.JSONResourcesURL + PreloaderLevelName.LevelName + "/SlotInfo.json");
            xmlWWW.Dispose();
            xmlWWW = new WWW(UserData.JSONResourcesURL + PreloaderLevelName.LevelName + "/SlotInfo.json");
        }


        yield return xmlWWW;

        // On failure the error is reported, but the download still proceeds using the current
        // VersionToLoad.
        if (xmlWWW.error != null)
        {
            Debug.LogError("Error! Data file was not found in asset bundle slot directory.\n Level won't be downloaded");
            ExceptionsHandler.PreloaderException(PreloaderLevelName.LevelName);

        }
        else
        {
            Debug.Log("Loaded following JSON " + xmlWWW.data);
            var N = JSON.Parse(xmlWWW.text);
            VersionToLoad = N["SlotVersion"].AsInt;
            Debug.Log("Slot Version: " + VersionToLoad);
            if (PreloaderLevelName.LevelName.Contains("BonusGame"))
            {
                // Bonus games use the first BGVersion entry in place of SlotVersion.
                VersionToLoad = N["BGVersion"][0].AsInt;
            }
        }

        xmlWWW.Dispose();
        // Example: build version 12 with slot version 3 requests cache version 15, so raising
        // either number forces a fresh download.
        WWW cachedDownload = WWW.LoadFromCacheOrDownload(PreloaderLevelName.URL, Convert.ToInt32(UserData.BuildVersion) + VersionToLoad);

        while (!cachedDownload.isDone)
        {
            // Sampled every frame so Update can draw download progress.
            downloadProgress = cachedDownload.progress;
            yield return null;
        }

        if (cachedDownload.error != null)
        {

            ExceptionsHandler.PreloaderException(PreloaderLevelName.LevelName);
            Debug.Log("WWW download had an error:" + cachedDownload.error);
            Debug.Log("URL:" + PreloaderLevelName.URL);
        }

        // Reading assetBundle can throw; the exception is logged and the scene load still starts.
        try
        {
            PreloaderLevelName.AB = cachedDownload.assetBundle;
        }
        catch
        {
            Debug.Log("Already downloaded");
        }
        cachedDownload.Dispose();
        StartCoroutine(LoadLevelInvoke());
        // Cleared so a later LoadLevelNow takes the built-in path unless a new URL is set.
        PreloaderLevelName.URL = string.Empty;
    }

    void Update()
    {
        // Every 80 frames the load progress is compared with the last sample; a change cancels the
        // pending Reload, while no change schedules Reload in 10 seconds unless one is already
        // waiting.
        if (Time.frameCount % 80 == 0)
        {
            if (AsyncOp != null)
            {
                if (oldprogress != AsyncOp.progress)
                {
                    oldprogress = AsyncOp.progress;
                    CancelInvoke("Reload");
                }
                else
                {
                    if (!IsInvoking("Reload"))
                    {
                        Invoke("Reload", 10);
                    }
                }
            }
        }

        if (AsyncOp != null)
        {
            if (ProgressBar != null)
            {
                ProgressBar.GetComponent<UISlider>().value = AsyncOp.progress;
            }
            // Past 0.8 the bar is shown full rather than at the raw progress.
            if ((AsyncOp.isDone || AsyncOp.progress > 0.8f))
            {
                if (ProgressBar != null)
                {
                    ProgressBar.GetComponent<UISlider>().value = 1;
                }

                if (!_unloaded)
                {
                    _unloaded = true;
                }
            }
        }

        if ((ProgressBar != null) && (downloadProgress != 0) && (downloadProgress != 1))
        {
            ProgressBar.GetComponent<UISlider>().value = downloadProgress;
            // The shine is hidden once the bar reaches 0.99.
            if ((ProgressBar.GetComponent<UISlider>().value >= 0.99f) && (ProgressShine != null))
            {
                ProgressShine.SetActive(false);
            }
        }


    }

    public IEnumerator DownloadWheelOfFortune()
    {

        // Loads the WheelOfFortune scene directly, with no download.
        Application.LoadLevel("WheelOfFortune");

        yield return null;
    }

    void OnDisable()
    {

    }
    /// <summary>
    /// Subscribed after OffersManager.OffersHandler on the same request event.
    /// </summary>
    public void PreloaderOffersHandler(JSONNode result)
    {
        Debug.LogError("!!!!!!!!!!!!!!!!!!!!!! OFFER RESPONCE GOT !!!!!!!!!!!!!!!!!!!!!!!!");

        if (result["data"]["allslots"].Count > 0)
        {
            OffersManager.AllSlotsEnd = (string)result["data"]["allslots"]["finish_at"];
            // An all-slots offer whose finish time has already passed marks all slots as open.
            if (OffersManager.AllSlotsTimeLeft() == "Ended!")
            {
                OffersManager.AllSlotsOpen = true;
            }
        }

        OfferResponceGot = true;

        // A daily bonus time left of 0 sends the user to the wheel of fortune instead of the
        // target level.
        if (DailyBonusController.TimeLeft == 0)
        {
            StartCoroutine(DownloadWheelOfFortune());
        }
        else
        {
            LoadLevelNow();
        }
    }


}
