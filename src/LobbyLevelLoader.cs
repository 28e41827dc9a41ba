/*
 * Handles one slot tile in the lobby: on a click it chooses between the unlock popup, the download
 * prompt, queuing a download or launching the slot. Downloads run in two stages started by
 * LobbyLevelLoaderManager. ParseSlotJSON reads the slot's SlotInfo.json to learn its bonus game
 * count and bundle versions, then LoadBundle fetches the slot bundle and each bonus game bundle
 * through Unity's versioned cache. Progress goes into downloadprogress, which Update copies to the
 * tile's slider every frame. Launching loads the preloader bundle first and then hands over to
 * PreloaderLevelName; the static IsLoadingNow is shared by all tiles.
 */
using System.Collections;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LobbyLevelLoader : MonoBehaviour
{
	public Lobby LobbyObject;
	public GameObject ProgressBar;
    public string LevelName;
    public int SlotID;

    public int LevelToUnlock;

    public bool Unreleased;
    private bool loadstarted = false;
    /// <summary>
    /// The download in flight; public so the manager can dispose of it when a load is cancelled.
    /// </summary>
    public WWW cachedDownload;
    /// <summary>
    /// Share of the whole download done, from 0 to 1 across all bundles.
    /// </summary>
    public float downloadprogress;

    /// <summary>
    /// Set by ParseSlotJSON; the slot downloads BGCount + 1 bundles, and versions holds one cache
    /// version for each.
    /// </summary>
    private int BGCount;
    private int[] versions;

    public LobbyLevelLoaderManager Manager;

    public LobbyLevelStateManager StateManager;

    /// <summary>
    /// While true, clicks open the unlock popup instead of downloading or launching;
    /// LobbyLevelStateManager clears it when the tile enters the play or download state.
    /// </summary>
    public bool LockState = true;
    /// <summary>
    /// IsLoadingStart is set by the manager when it starts this tile's load; IsLoadingFinish is set
    /// when all bundles are in, or at click time if the slot was downloaded before.
    /// </summary>
    public bool IsLoadingStart = false;
    public bool IsLoadingFinish;

    public static bool IsLoadingNow = false;

    public bool LoadingQueueEmpty = true;

    public IEnumerator LoadPreloaderBundle()
    {
        // The preloader cache version is 3 plus the build version, so a build version of 2 gives
        // 5.
        int preloaderVersion = 3 + System.Convert.ToInt32(UserData.BuildVersion);
        yield return null;
		string url = UserData.StreamedResourcesURL + "preloaders/" + LevelName + "_preloader_asset.unity3d";
        AssetBundle bundle = AssetBundleManager.getAssetBundleLegacy(url, preloaderVersion);
        // A bundle that AssetBundleManager does not yet hold is downloaded first and then fetched
        // from it again.
        if (!bundle)
        {
            yield return StartCoroutine(AssetBundleManager.downloadAssetBundleLegacy(url, preloaderVersion));
        }
        bundle = AssetBundleManager.getAssetBundleLegacy(url, preloaderVersion);

        AssetBundleRequest request = new AssetBundleRequest();


        // If starting the asset load throws, request becomes null and yielding it only waits a
        // frame; the URL and version are still recorded, and the preloader image is left
        // unchanged.
        try
        {
            request = bundle.LoadAssetAsync(LevelName + "PreloaderObject", typeof (GameObject));
        }
        catch
        {
            request = null;
        }

        yield return request;
        PreloaderLevelName.PreloaderLoadedURL = url;
        PreloaderLevelName.PreloaderLoadedVersion = preloaderVersion;
        if (request != null)
        {
            PreloaderLevelName.PreloaderImageGO = request.asset as GameObject;
        }

        yield break;
    }

    public IEnumerator LoadBundle()
    {
		ProgressBar.gameObject.SetActive (true);
		ProgressBar.GetComponent<Slider> ().value = 0.15f;

        // Index 0 is the slot bundle and 1 to BGCount are the bonus games, each loaded with its
        // own entry from versions.
        for (int i = 0; i <= BGCount; i++)
        {
            try
			{
				cachedDownload = WWW.LoadFromCacheOrDownload(PreloaderLevelName.GetUrlByLevelName(LevelName, i), versions[i]);
            }
			catch
			{
                Debug.Log("Unable to download json!");
                yield break;
            }

            while (!cachedDownload.isDone)
            {
                int baseprogress = BGCount + 1 - i;

				// Each bundle takes an equal share of the bar: with BGCount 2, bundle 1 at half
				// progress gives 1/3 + 0.5/3 = 0.5.
				downloadprogress = ((float) i*(1f/(float) (BGCount+1)) + cachedDownload.progress/(float) (BGCount+1));

                // An error shows the no-connection popup and stops before IsLoadingFinish is set,
                // so the manager keeps this tile at the head of its queue until AddSlotToLoad is
                // called for it again.
                if (cachedDownload.error != null)
                {
                    PopupsManager.ShowNoInternetConnectionPopup(true);
                    cachedDownload.Dispose();
                    yield break;
                }
                
                yield return null;
            }
            if (cachedDownload.error != null)
            {
                PopupsManager.ShowNoInternetConnectionPopup(true);
                ExceptionsHandler.LobbyLevelLoaderException(LevelName);
                DebugConsole.Log("WWW download had an error:" + cachedDownload.error);
                cachedDownload.Dispose();
                yield break;
            }
            cachedDownload.Dispose();
        }

        IsLoadingFinish = true;        
        Debug.Log("Done!");
		// The icon turns white, matching the look of the play state.
		GetComponent<Image>().color = Color.white;
		ProgressBar.gameObject.SetActive (false);

        // The slot id is recorded once and saved; later clicks use this list to know the slot is
        // downloaded.
        if (!UserData.LoadedSlots.Contains(SlotManager.GetSlotIdByName(LevelName)))
        {
            UserData.LoadedSlots.Add(SlotManager.GetSlotIdByName(LevelName));
            UserData.SaveUserData(UserData.Uid, string.Empty);
        }

        if(LobbyObject != null)
        {
            LobbyObject.InitGUI();
        }

        // The manager drops this tile only on its next Update, so a queue holding just this tile
        // also counts as empty.
        if (Manager.SlotsToLoad.Count == 0 || (Manager.SlotsToLoad.Count == 1 && Manager.SlotsToLoad.Contains(this)))
        {
            IsLoadingNow = false;
        }
	}

    public IEnumerator ParseSlotJSON()
    {
        // A request to a fixed site serves as an online check; any error counts as offline, and
        // then nothing is downloaded and IsLoadingFinish stays false.
        WWW www = new WWW("http://www.google.com");
        yield return www;

        bool offline = !string.IsNullOrEmpty(www.error);
        www.Dispose();

        if (offline)
        {
            DebugConsole.LogWarning("No Internet!");
            if (!Service.IsInternetConnectionPopupPresent)
            {
                Service.IsInternetConnectionPopupPresent = true;
            }
        }
        else
        {
            DebugConsole.LogWarning("PARSESLOTJSON()");

            string slotInfoLink = UserData.JSONResourcesURL + LevelName + "/SlotInfo.json";
            DebugConsole.Log("Downloading data file: " + slotInfoLink );
            WWW xmlWWW = new WWW(slotInfoLink);
            yield return xmlWWW;
            if (xmlWWW.error != null)
            {
                ExceptionsHandler.LobbyLevelLoaderException(LevelName);
                DebugConsole.Log("Error! Data file was not found in asset bundle slot directory.\n Level won't be downloaded");
                yield break;
            }
            else
            {
                DebugConsole.Log("Loaded following JSON " + xmlWWW.data);
                JSONNode N = JSON.Parse(xmlWWW.text);
                DebugConsole.Log("Level data file read: " + (string)N["Level"]);
                BGCount = N["BGCount"].AsInt;
                DebugConsole.Log("Bonus games on this level: " + BGCount.ToString());
                // Each version is the JSON value plus the build version: with BGCount 2,
                // SlotVersion 4, BGVersion [1, 3] and build version 10, versions becomes 14, 11,
                // 13.
                versions = new int[BGCount + 1];
                versions[0] = N["SlotVersion"].AsInt + System.Convert.ToInt32(UserData.BuildVersion); // slot version
                DebugConsole.Log("Slot Version: " + versions[0].ToString());
                for (int i = 1; i < versions.Length; i++)
                {
                    versions[i] = N["BGVersion"][i - 1].AsInt + System.Convert.ToInt32(UserData.BuildVersion);
                    DebugConsole.Log(" Bonus game " + i.ToString() + " Version: " + versions[i].ToString());
                }
            }
            // LoadBundle runs as a coroutine on this tile, not on the manager, which is why a
            // cancel in AddSlotToLoad also stops this tile's own coroutines.
            StartCoroutine(LoadBundle());
        }
    }


    public void ClickLoadConditional()
    {
        AWSMobileController.LobbyFirstSlotClick();
        AWSMobileController.LastLevelName = LevelName;
        AWSMobileController.LastSlotLevelToUnlock = LevelToUnlock;
        AWSMobileController.BonusGamesCount = 0; //bonus games launches in slot
        AWSMobileController.ScattersCount = 0; //big win symbols appears in slot
        AWSMobileController.BigWinsCount = 0; //big wins in slot

        // The checks run in a fixed order (lock, download prompt, ended all-slots offer, then the
        // launch paths), and the first one that matches ends the click.
        if (LockState)
        {
            Debug.Log("Is locked");
            TryItClick();
            return;
        }

        // download alert!
        if (!LobbyLevelLoaderManager.Instance.SlotsToLoad.Contains(this) && UserData.LoadedSlots != null &&
            !UserData.LoadedSlots.Contains(SlotManager.GetSlotIdByName(LevelName)))
        {
            // The popup gets the slot id minus one, so slot 3 passes 2.
            PopupsManager.ShowDownload(this, SlotManager.GetSlotIdByName(LevelName) - 1);
            return;
        }

        if(OffersManager.AllSlotsOpen && OffersManager.AllSlotsTimeLeft() == "Ended!")
        {
            OffersManager.AllSlotsOpen = false;
            PopupsManager.ShowFreeSlotsEnd();
            return;
        }

        SaveCamPosition();

        // This level skips the remaining checks and launches straight through the preloader path.
        if (LevelName == "Farraoh")
        {
            LoadPreloadedSlot();
            return;
        }

        if (Unreleased)
        {
            return;
        }

        // A slot already in LoadedSlots is marked finished here, which sends it to the launch
        // branch below.
        if (UserData.LoadedSlots != null)
        {
            if (!UserData.LoadedSlots.Contains(SlotManager.GetSlotIdByName(LevelName)))
            {
                DebugConsole.Log("Loaded slots total:" + UserData.LoadedSlots.Count.ToString());
            }
            else
            {
                IsLoadingFinish = true;
            }
        }
        else
        {
            Debug.Log("Loaded slots is NULL");
        }

        bool isopen = true;

        if (UserData.Level < LevelToUnlock)
        {
            isopen = false;
        }

        if (IsLoadingFinish && UserData.LoadedSlots.Contains(SlotManager.GetSlotIdByName(LevelName)))
        {
            StartCoroutine(LoadPreloaderFirst());
            return;
        }

        // Given the checks above, this point is reached in two cases. If the tile is already
        // queued but not downloaded, AddSlotToLoad cancels its load. If LoadedSlots is null and
        // IsLoadingFinish is false, the tile is queued.
        CommonSoundController.StopCoins();
        IsLoadingNow = true;
        Manager.AddSlotToLoad(this);
    }

    /// <summary>
    /// Follows the same flow as ClickLoadConditional, but skips the analytics reset and the
    /// download prompt and checks the lock after LoadedSlots. So an unlocked slot that is not
    /// downloaded goes straight to AddSlotToLoad.
    /// </summary>
    public void LoadConditional()
    {
        if(OffersManager.AllSlotsOpen && OffersManager.AllSlotsTimeLeft() == "Ended!")
        {
            OffersManager.AllSlotsOpen = false;
            PopupsManager.ShowFreeSlotsEnd();
            return;
        }

        SaveCamPosition();

        if (LevelName == "Farraoh")
        {
            LoadPreloadedSlot();
            return;
        }

        if (Unreleased)
        {
            return;
        }

        if (UserData.LoadedSlots != null)
        {
            if (!UserData.LoadedSlots.Contains(SlotManager.GetSlotIdByName(LevelName)))
            {
                DebugConsole.Log("Loaded slots total:" + UserData.LoadedSlots.Count.ToString());
            }
            else
            {
                IsLoadingFinish = true;
            }
        }
        else
        {
            Debug.Log("Loaded slots is NULL");
        }

        if (LockState)
        {
            Debug.Log("Is locked");
            TryItClick();
            return;
        }

        bool isopen = true;

        if (UserData.Level < LevelToUnlock)
        {
            isopen = false;
        }

        if (IsLoadingFinish && UserData.LoadedSlots.Contains(SlotManager.GetSlotIdByName(LevelName)))
        {
            StartCoroutine(LoadPreloaderFirst());
            return;
        }

        CommonSoundController.StopCoins();
        IsLoadingNow = true;
        Manager.AddSlotToLoad(this);
    }

    IEnumerator LoadPreloaderFirst()
    {
		// Level clicks stay disabled while the preloader bundle loads, so no second slot can be
		// launched before PreloaderLevelName takes over.
		LobbyObject.DisableLevelClicks ();
        yield return StartCoroutine(LoadPreloaderBundle());

        PreloaderLevelName.LoadFromServerOrCache(LevelName, 0, true, false, false);
		LobbyObject.EnableLevelClicks ();
    }

    void Start()
    {
        if (LobbyObject == null)
        {
            LobbyObject = FindObjectOfType<Lobby>();
        }

        SlotID = SlotManager.GetSlotIdByName(LevelName);
    }

    void Update()
    {
		// Runs every frame, so any other value put on the slider, such as the 0.15 set in
		// LoadBundle, is replaced by the mapped downloadprogress on the next frame.
		ProgressBar.GetComponent<Slider> ().value = PreloaderPage.TransformDownloadProgress (downloadprogress);
    }

    public void LoadPreloadedSlot()
    {
        CommonSoundController.StopCoins();
        SaveCamPosition();

        PreloaderLevelName.LevelName = LevelName;
        StartCoroutine(LoadPreloaderFirst());
    }

    void SaveCamPosition()
    {
        // Stores the lobby scroll position and saves it; LobbyLevelLoaderManager.Start restores a
        // non-zero position when the lobby opens again.
        UserData.LobbyRect = Manager.gameObject.GetComponent<RectTransform>();
        Vector2 minsettngs = Manager.gameObject.GetComponent<RectTransform>().anchorMin;
        Vector2 manxsettings = Manager.gameObject.GetComponent<RectTransform>().anchorMax;
        UserData.LobbyCamPos = Manager.gameObject.GetComponent<RectTransform>().anchoredPosition;
        UserData.SaveUserData(UserData.Uid, string.Empty);
    }

    void TryItClick()
    {
        // The unlock popup opens only when no other popup is on screen, so repeated clicks do not
        // stack popups.
        if(!PopupsManager.IsPopupShown)
        {
            PopupsManager.ShowUnlockLevelPopup(LevelToUnlock, SlotID);
        }
    }

    void ClearAllReferences()
    {

        if (Lobby.Instance != null)
        {
            Lobby.Instance.Levels = null;
        }

        if (LobbyGui.Instance != null)
        {
            Destroy(LobbyGui.Instance.Lobby);
            LobbyGui.Instance.Lobby = null;
            LobbyGui.Instance.SocialBanner = null;
            LobbyGui.Instance.SocialPanelParent = null;

            Destroy(LobbyGui.Instance.LevelsScrollRect);
            LobbyGui.Instance.LevelsScrollRect = null;
            LobbyGui.Instance.CanvasRoot = null;
        }
    }
}
