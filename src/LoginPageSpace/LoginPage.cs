using System;
using System.Collections;
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using SimpleJSON;
using System.Security.Cryptography;
using System.Security;
using Mono.Xml;
using UnityEngine.UI;

public class LoginPage : MonoBehaviour
{

    public static LoginPage Instance;

    public GameEventsQueue LocalEventsQueue;

    public GameObject GuestButton;
    public GameObject FacebookButton;
    public GameObject GameCenterButton;

    public Image FlagImage;
    public GameObject DarkBGCanvas;
    public UIGrid ButtonsGrid;

    public Sprite[] Flags;

    public bool IsTestObject;

    public GameObject ReporterLog;

    #region Original Methods

    public void GuestButtonClick()
    {
        LocalEventsQueue.AddEvent(new LoginPageSpace.GuestLoginEvent());
        LocalEventsQueue.AddEvent(new LoginPageSpace.OnPostLoginEven());
    }

    public void FacebookButtonClick()
    {
        LocalEventsQueue.AddEvent(new LoginPageSpace.FacebookLoginEvent());
        LocalEventsQueue.AddEvent(new LoginPageSpace.OnPostLoginEven());
    }

    public void GameCenterButtonClick()
    {
        LocalEventsQueue.AddEvent(new LoginPageSpace.GameCenterLoginEvent());
        LocalEventsQueue.AddEvent(new LoginPageSpace.OnPostLoginEven());
    }

    public void SelectLanguageButtonClick()
    {
        LocalEventsQueue.AddEvent(new LoginPageSpace.SelectLanguageEvent());
    }

    #endregion

    public void Awake()
    {
        Instance = this;
        UserData.IsLoginPagePresent = true;
    }

    public void FixedUpdate()
    {
    }

    public void Start()
    {
        Destroy(ReporterLog);
        LocalEventsQueue = new GameEventsQueue();
        StartCoroutine(LocalEventsQueue.ProcessQueue());
        LocalEventsQueue.AddEvent(new LoginPageSpace.InitAndroidSettingsEvent());
		LocalEventsQueue.AddEvent(new LoginPageSpace.InitCommonEvent());
        LocalEventsQueue.AddEvent(new LoginPageSpace.LoadResourcesEvent());
        LocalEventsQueue.AddEvent(new LoginPageSpace.LoadUserDataEvent());
        LocalEventsQueue.AddEvent(new LoginPageSpace.InitLoginPageLocalizationEvent());
        LocalEventsQueue.AddEvent(new LoginPageSpace.GetDevicePushTokenEvent());
        var checkInstanceEvent = new LoginPageSpace.CheckInstanceAndVersionEvent();
        checkInstanceEvent.Finish += () =>
        {
            if (checkInstanceEvent.MustWaitForMaintenance)
            {
                var ev = new LoginPageSpace.MaintenanceWaitEvent();
                ev.MaintenanceTimestamp = checkInstanceEvent.MaintenanceTimestamp;
                LocalEventsQueue.AddEvent(ev);
                return;
            }
            if (checkInstanceEvent.MustUpdate)
            {
                LocalEventsQueue.AddEvent(new LoginPageSpace.MustUpdateEvent());
                return;
            }
            LocalEventsQueue.AddEvent(new LoginPageSpace.PrePreloaderEvent());
            switch (UserData.LoginType)
            {
                case UserData.LoginTypes.None:
                    LocalEventsQueue.AddEvent(new LoginPageSpace.ShowButtonsEvent());
                    break;
                case UserData.LoginTypes.GC:
                    LocalEventsQueue.AddEvent(new LoginPageSpace.GameCenterLoginEvent());
                    LocalEventsQueue.AddEvent(new LoginPageSpace.OnPostLoginEven());
                    break;
                case UserData.LoginTypes.Facebook:
                    LocalEventsQueue.AddEvent(new LoginPageSpace.FacebookLoginEvent());
                    LocalEventsQueue.AddEvent(new LoginPageSpace.OnPostLoginEven());
                    break;
                case UserData.LoginTypes.Guest:
                    LocalEventsQueue.AddEvent(new LoginPageSpace.GuestLoginEvent());
                    LocalEventsQueue.AddEvent(new LoginPageSpace.OnPostLoginEven());
                    break;
            }
        };
        LocalEventsQueue.AddEvent(checkInstanceEvent);
    }

}

namespace LoginPageSpace
{

    class InitAndroidSettingsEvent : GameEvent
    {
        public override IEnumerable NextFrame()
        {
            SlotShopStatic.Init();
            SA_Singleton<GoogleCloudMessageService>.Instance.InitPushNotifications();

            if (GameManager.OriginalScreenHeight == 0)
            {
                GameManager.OriginalScreenHeight = Screen.height;
                GameManager.OriginalScreenWidth = Screen.width;
            }
            Vector2 aspectRatio = AspectRatio.GetAspectRatio(Screen.width, Screen.height, true);
            Vector2 ipadAspect = new Vector2(4f, 3f);
            if (aspectRatio != ipadAspect)
            {
                UserData.DeviceType = "iPhone";
            }
            Caching.maximumAvailableDiskSpace = 1073741824;
            if (GameManager.OriginalScreenWidth > 1650)
            {
                Screen.SetResolution(GameManager.OriginalScreenWidth / 2, GameManager.OriginalScreenHeight / 2,
                    true);
            }
            yield return null;
            OnFinish();
        }
    }

    class InitCommonEvent : GameEvent
    {
        public override IEnumerable NextFrame()
        {
            if (!LoginPage.Instance.IsTestObject)
            {
                GameManager.CurrentDarkBGCanvas = LoginPage.Instance.DarkBGCanvas;
            }
            AWSMobileController.Clear();
            OffersManager.UserSwitch();
            yield return null;
            OnFinish();
        }
    }

    class LoadResourcesEvent : GameEvent
    {
        public override void StartEvent()
        {
            OnStart();
            PopupsManager.Initialize();
			AchievementsManager.Initialize ();
        }

        public override IEnumerable NextFrame()
        {
            if (!ResourceInitializer.Initialized && !ResourceInitializer.Instance.IsInitialized())
            {
                yield return null;
            }
        }
    }

    class LoadUserDataEvent : GameEvent
    {
        public override IEnumerable NextFrame()
        {
            bool result = UserData.LoadUserData(string.Empty);
            if (!result)
            {
                UserData.FirstTimeLoad = true;
                LanguageSettigs lang = LocalizationSettings.FindBySystemLanguage(Application.systemLanguage);
                if (lang != null)
                {
                    LocalizationSettings.CurrentLanguage = lang;
                }
                else
                {
                    LocalizationSettings.CurrentLanguage = LocalizationSettings.FindByLanguage(Language.Eng);
                }
            }
            UserData.RegisteredLoginTypes = new List<int>();
            try
            {
                LoginPage.Instance.FlagImage.sprite = LoginPage.Instance.Flags[LocalizationSettings.CurrentLanguage.Code];
            }
            catch
            {
                Debug.LogError("Unable to set flag image");
            }
            yield return null;
            OnFinish();
            Debug.LogWarning("LoadUserDataEvent finish" + UserData.LoginType);
        }
    }

    class InitLoginPageLocalizationEvent : GameEvent
    {
        public override IEnumerable NextFrame()
        {
            StartScreenLocalizer.Instance.OnExecute += () => { IsActive = false; };
            StartScreenLocalizer.Instance.Execute();
            while (IsActive)
            {
                yield return null;
            }
            OnFinish();
        }
    }

    class GetDevicePushTokenEvent : GameEvent
    {
        public static string Token;
        bool _isTokenReceived;
        public override IEnumerable NextFrame()
        {
            UM_NotificationController.OnPushIdLoadResult += OnPushIdLoaded;
            SA_Singleton<UM_NotificationController>.Instance.RetrieveDevicePushId();
            while (!_isTokenReceived)
            {
                yield return null;
            }
            OnFinish();
        }

        void OnPushIdLoaded(UM_PushRegistrationResult res)
        {
            UM_NotificationController.OnPushIdLoadResult -= OnPushIdLoaded;
            _isTokenReceived = true;
            if (res.IsSucceeded)
            {
                Token = res.deviceId;
            }
            else
            {
                Token = string.Empty;
            }
        }
    }

    class CheckInstanceAndVersionEvent : GameEvent
    {
        public string Instance;
        public WWW Loader;
        public bool MustUpdate;
        public bool MustWaitForMaintenance;
        public int MaintenanceTimestamp;

        public override void StartEvent()
        {
            IsActive = true;
#if AMAZON
            Instance = "https://builds.example/BuildVersions/Version_" + UserData.BuildVersion + "Amazon.json";
#elif Android
            Instance = "https://builds.example/BuildVersions/Version_" + UserData.BuildVersion + "Android.json";
#else
			Instance = "https://builds.example/BuildVersions/Version_" + UserData.ALPHABuildVersion + ".json";
#endif
        }

        public override IEnumerable NextFrame()
        {
            Loader = new WWW(Instance);
            while (!Loader.isDone)
            {
                yield return null;
            }
            if (Loader.error != null)
            {
                PopupsManager.ShowServerNotRespondPopup();
            }
            else
            {
                JSONNode json = JSON.Parse(Loader.text);
                string instanceURL = (string)json["instance"];
                string overrideVersion = (string)json["overrideBuildVersion"];
                UserData.FirstSlotToLoad = json["slotId"].AsInt;

                if (json["nflopen"] != null)
                    UserData.ShowNFL = json["nflopen"].AsBool;

                if (json["minbet5split2"] != null)
                    UserData.MinBetOn = true;

                if (json["minbet5split1"] != null)
                    UserData.MinBetOnSplit1 = true;

                UserData.ServerIP = instanceURL;
                if (json["overrideBuildVersion"] != null)
                    UserData.BuildVersion = overrideVersion;
                if (json["bundlesURL"] != null)
                {
					UserData.StreamedResourcesURL = (string)json ["bundlesURL"];
					OffersLoader.popupsURL = UserData.StreamedResourcesURL + "popups/";
                }
                MustUpdate = json["mustUpdate"].AsBool;

                if (json["maintenance"] != null)
                {
                    MustWaitForMaintenance = json["maintenance"].AsBool;
                }

                if (json["maintenanceTime"] != null)
                {
                    MaintenanceTimestamp = json["maintenanceTime"].AsInt;
                }

                if (json["christmas"] != null)
                    UserData.WinterEffects = json["christmas"].AsBool;
                UserData.InstanceCheckDone = true;
                OnFinish();
            }
        }
    }

    class PrePreloaderEvent : GameEvent
    {
        public override IEnumerable NextFrame()
        {
            UserData.RegisteredLoginTypes = new List<int>();
            yield return null;
            OnFinish();
        }
    }

    class ShowButtonsEvent : GameEvent
    {
        public override IEnumerable NextFrame()
        {
            LoginPage.Instance.FacebookButton.SetActive(true);
            LoginPage.Instance.GuestButton.SetActive(true);
            LoginPage.Instance.ButtonsGrid.Reposition();
            yield return null;
            OnFinish();
        }
    }

    class GuestLoginEvent : NetworkEvent
    {
        string _hash;
        string _accountType;
        string _locale;
        string _version;

        public override IEnumerable NextFrame()
        {
            UserData.LoginType = UserData.LoginTypes.Guest;
            UserData.SaveUserData(UserData.Uid, string.Empty);
            _hash = UserData.GetUserHash(UserData.GetPersistendUdid(), false);
            _accountType = "guest";
#if AMAZON
            _accountType = "amazon";
#elif Android
            _accountType = "android";
#elif macOS
		_accountType = "mac";
#else
		_accountType = "ios";
#endif
            _locale = LocalizationSettings.GetStringLanguage();
            _version = UserData.BuildVersion;
            string message = "udid=" + WWW.EscapeURL(_hash) +
                             "&acc_type=" + WWW.EscapeURL(_accountType) +
                             "&locale=" + WWW.EscapeURL(_locale) +
                             "&ver=" + WWW.EscapeURL(_version);
            if (GetDevicePushTokenEvent.Token != string.Empty)
            {
                message += "&device_token=" + WWW.EscapeURL(GetDevicePushTokenEvent.Token);
            }
            string encodedMessage = "data=" + WWW.EscapeURL(AES.Encrypt(message));
            byte[] postData = Encoding.ASCII.GetBytes(encodedMessage.ToCharArray());
            WWW www = new WWW(UserData.ServerIP + "api/login/init", postData, UserData.Headers);
            while (!www.isDone)
            {
                yield return null;
            }
            if (string.IsNullOrEmpty(www.error))
            {
                JSONNode json = JSON.Parse(AES.Decrypt(www.text));
                if (json["success"].AsBool)
                {
                    ResponceReseived += GlobalTimer.TimeResultProcesser;
                    ResponceReseived += AWS.AWSSlot.StatisticsResultHandler;
                    ResponceReseived += ResultHandler;
                    OnResponceReseived(json);
                    IsActive = false;
                }
                else
                {
                    ReloadLoginPage();
                }
            }
            else
            {
                ReloadLoginPage();
            }

            yield return null;
            OnFinish();
        }

        void ResultHandler(JSONNode json)
        {
            UserData.Uid = json["data"]["id"].AsInt;
            if (json["nonce"].ToString().Length > 6)
            {
                UserData.Nonce = (string)json["nonce"];
            }
            if (!UserData.RegisteredLoginTypes.Contains(UserData.LoginType))
            {
                UserData.RegisteredLoginTypes.Add(UserData.LoginType);
            }
            UserStatus.ParseTemp(json);
            OffersManager.OffersHandlerN(json);
			AchievementsManager.AchievementsHandler (json ["data"] ["achievments"]);
            ShowcaseManager.LoginShowcaseHandler(json["data"]["showcase"]);
            if (json["data"]["is_new"] != null)
            {
                UserData.IsNew = json["data"]["is_new"].AsBool;
            }
            UserData.SaveUserData(UserData.Uid, string.Empty);
        }

        void ReloadLoginPage()
        {
            IOSNativePopUpManager.showMessage("Error", "Cannot login, try again later or choose different login type");
            UserData.LoginType = UserData.LoginTypes.None;
            PreloaderLevelName.LevelName = UserData.LoginPageName;
            Application.LoadLevel(UserData.LoginPageName);
        }

        void LoadPreloader()
        {
            if (LoginPage.Instance.IsTestObject)
            {
                return;
            }
            PreloaderLevelName.LevelName = "Lobby";
            Application.LoadLevel("PreloaderPage");
        }
    }
}
