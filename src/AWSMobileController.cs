/*
 * Keeps one persistent analytics controller alive across scenes, stores player counters and
 * one-shot flags in PlayerPrefs, and sends custom analytics events stamped with shared player
 * data. Start sets the static Instance. Init must then run to create the Cognito credentials and
 * the MobileAnalyticsManager that RecordEvent forwards to. Clear drops both references again. The
 * event helpers build a CustomEvent with timing and balance metrics and pass it through
 * RecordEvent, which appends the common attributes. The first-time helpers send their event only
 * once per install, then set a stored flag so it is not sent again.
 */
using UnityEngine;
using Amazon;
using Amazon.Runtime;
using Amazon.CognitoIdentity;
using Amazon.MobileAnalytics;
using Amazon.MobileAnalytics.MobileAnalyticsManager;
using Amazon.Auth.AccessControlPolicy;
using Amazon.Util.Internal;

[AddComponentMenu("")]
public class AWSMobileController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set by the first Start; the static helpers below all reach the manager
    /// and credentials through it.
    /// </summary>
    public static AWSMobileController Instance;

    public string CognitoIdentityPoolId;

    public string MobileAnalyticsAppIdTest;
    public string MobileAnalyticsAppIdRelease;

    /// <summary>
    /// Profile values shared across the game; RecordEvent reads Country, Gender and Birthdate, and
    /// "none" is what it sends while they are unset.
    /// </summary>
    public static string FirstName = "none";
    public static string Gender = "none";
    public static string Birthdate = "none";
    public static string Name = "none";
    public static int CurrencyOffset = -1;
    public static string UserCurrency = "none";
    public static string Country = "none";

    /// <summary>
    /// Stays null until Init runs and becomes null again after Clear; OnApplicationFocus checks for
    /// this, RecordEvent does not.
    /// </summary>
    public MobileAnalyticsManager AnalyticsManager;
	public CognitoAWSCredentials CognitoProvider;

	public void Start()
	{
        // The first controller to start keeps itself across scene loads, and any later copy, such
        // as one from reloading the scene that holds it, destroys itself so Instance always points
        // at the survivor.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static decimal USDExchange = 0;
    public static decimal USDExchangeInv = 0;

    /// <summary>
    /// Total amount paid, kept in PlayerPrefs as a float; it only ever grows.
    /// </summary>
    public static float TotalMoneyPaid
    {
        get
        {
            // On first read the key is created with 0, and the setter depends on that.
            if (PlayerPrefs.HasKey("awsmobile_totalmoneypaid")) return PlayerPrefs.GetFloat("awsmobile_totalmoneypaid");
            PlayerPrefs.SetFloat("awsmobile_totalmoneypaid", 0f);
            return 0f;
        }
        set
        {
            // A write has no effect until the getter has created the key, and a value not greater
            // than the stored one is ignored; with 40 stored, setting 25 keeps 40 and setting 60
            // stores 60.
            if (PlayerPrefs.HasKey("awsmobile_totalmoneypaid"))
            {
                float val = PlayerPrefs.GetFloat("awsmobile_totalmoneypaid");
                if (val< value) PlayerPrefs.SetFloat("awsmobile_totalmoneypaid", value);
            }
        }
    }

    /// <summary>
    /// Payment count, kept in PlayerPrefs with the same create-on-read, increase-only rules as
    /// TotalMoneyPaid.
    /// </summary>
    public static int PaymentCounter
    {
        get
        {
            if (PlayerPrefs.HasKey("awsmobile_paymentcounter")) return PlayerPrefs.GetInt("awsmobile_paymentcounter");
            PlayerPrefs.SetInt("awsmobile_paymentcounter", 0);
            return 0;
        }
        set
        {
            if (PlayerPrefs.HasKey("awsmobile_paymentcounter"))
            {
                int val = PlayerPrefs.GetInt("awsmobile_paymentcounter");
                if (val < value) PlayerPrefs.SetInt("awsmobile_paymentcounter", value);
            }
        }
    }

    public static int Kit
    {
        // 1 once total paid reaches 100 or more, otherwise 0; 99.5 gives 0 and 100 gives 1.
        get { return TotalMoneyPaid >= 100f ? 1 : 0; }
    }

    /// <summary>
    /// Login count, kept in PlayerPrefs with the same create-on-read, increase-only rules as the
    /// other counters.
    /// </summary>
    public static int LoginCounter
    {
        get
        {
            if (PlayerPrefs.HasKey("awsmobile_logincounter")) return PlayerPrefs.GetInt("awsmobile_logincounter");
            PlayerPrefs.SetInt("awsmobile_logincounter", 0);
            return 0;
        }
        set
        {
            if (PlayerPrefs.HasKey("awsmobile_logincounter"))
            {
                int val = PlayerPrefs.GetInt("awsmobile_logincounter");
                if (val < value) PlayerPrefs.SetInt("awsmobile_logincounter", value);
            }
        }
    }

    /// <summary>
    /// Write-once: the first assignment is stored and later ones are ignored. Until a value is set,
    /// PlayerPrefs.GetInt returns 0.
    /// </summary>
    public static int FirstLaunchTime
    {
        get { return PlayerPrefs.GetInt("awsmobile_firstlaunchtime");}
        set { if(!PlayerPrefs.HasKey("awsmobile_firstlaunchtime")) PlayerPrefs.SetInt("awsmobile_firstlaunchtime", value); }
    }

    #region Bing

    /// <summary>
    /// One-shot flag: reads 0 until set, and any assignment stores 1 no matter which value is
    /// assigned, only when no key exists yet.
    /// </summary>
    public static int FacebookFirstEnterFlag
    {
        get
        {
            if (PlayerPrefs.HasKey("awsmobile_facebookfirstenter")) return PlayerPrefs.GetInt("awsmobile_facebookfirstenter");
            return 0;
        }
        set
        {
            if (!PlayerPrefs.HasKey("awsmobile_facebookfirstenter")) PlayerPrefs.SetInt("awsmobile_facebookfirstenter", 1);
        }
    }

    public static int LobbyFirstEnterFlag
    {
        get
        {
            if (PlayerPrefs.HasKey("awsmobile_lobbyfirstenter")) return PlayerPrefs.GetInt("awsmobile_lobbyfirstenter");
            return 0;
        }
        set
        {
            if (!PlayerPrefs.HasKey("awsmobile_lobbyfirstenter")) PlayerPrefs.SetInt("awsmobile_lobbyfirstenter", 1);
        }
    }

    public static int LobbyFirstSlotClickFlag
    {
        get
        {
            if (PlayerPrefs.HasKey("awsmobile_lobbyfirstslotclick")) return PlayerPrefs.GetInt("awsmobile_lobbyfirstslotclick");
            return 0;
        }
        set
        {
            if (!PlayerPrefs.HasKey("awsmobile_lobbyfirstslotclick")) PlayerPrefs.SetInt("awsmobile_lobbyfirstslotclick", 1);
        }
    }

    /// <summary>
    /// Same one-shot flag, but the key carries LastLevelName, so each level keeps its own flag.
    /// LastLevelName must be set before this is read or written.
    /// </summary>
    public static int FirstSlotEnterFlag
    {
        get
        {
            if (PlayerPrefs.HasKey("awsmobile_slotfirstenter" + AWSMobileController.LastLevelName)) return PlayerPrefs.GetInt("awsmobile_slotfirstenter" + AWSMobileController.LastLevelName);
            return 0;
        }
        set
        {
            if (!PlayerPrefs.HasKey("awsmobile_slotfirstenter" + AWSMobileController.LastLevelName)) PlayerPrefs.SetInt("awsmobile_slotfirstenter" + AWSMobileController.LastLevelName, 1);
        }
    }

    #endregion

    /// <summary>
    /// Reads Instance without a null check, so a Start must have run first. The fixed platform
    /// fields are written into the SDK's platform info before the manager is created.
    /// </summary>
    public static void Init()
    {
        AmazonHookedPlatformInfo.Instance.Platform = "Android";
        AmazonHookedPlatformInfo.Instance.Model = "Android";
        AmazonHookedPlatformInfo.Instance.Make = "Android";
        AmazonHookedPlatformInfo.Instance.Locale = "en_US";
        AmazonHookedPlatformInfo.Instance.PlatformVersion = "4.0.0";
        AmazonHookedPlatformInfo.Instance.Title = "Slots Panther";
        AmazonHookedPlatformInfo.Instance.VersionName = "v1.5.1";
        AmazonHookedPlatformInfo.Instance.VersionCode = "1.5.1";
        AmazonHookedPlatformInfo.Instance.PackageName = "vegas.panther.slotspanther";

        Instance.CognitoProvider = new CognitoAWSCredentials(Instance.CognitoIdentityPoolId, RegionEndpoint.USEast1);
        // The release app id is used here; the test id field is not read in this file.
        Instance.AnalyticsManager = MobileAnalyticsManager.GetOrCreateInstance(Instance.CognitoProvider, RegionEndpoint.USEast1, Instance.MobileAnalyticsAppIdRelease);
    }

    /// <summary>
    /// Drops the credentials and the manager. Until Init runs again, RecordEvent still reaches
    /// Instance but has no manager to send to.
    /// </summary>
    public static void Clear()
    {
        try
        {
            Instance.CognitoProvider = null;
            Instance.AnalyticsManager = null;
        }
        catch
        {
            Debug.LogError(">");
        }
    }

    /// <summary>
    /// Pauses the analytics session when the app loses focus and resumes it when focus returns,
    /// only while a manager exists.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (AnalyticsManager != null)
        {
            if (focus == true) AnalyticsManager.ResumeSession();
            else AnalyticsManager.PauseSession();
        }
    }

    /// <summary>
    /// Adds the shared attributes and metrics to the event, then hands it to the manager; it does
    /// nothing while Instance is null. The counter getters used here also create their PlayerPrefs
    /// keys on first use.
    /// </summary>
    public static void RecordEvent(CustomEvent e) 
    {
        if (Instance != null)
        {
            e.AddAttribute("id", UserData.Uid.ToString());
            
            // Social id and profile fields are attached only when FB.IsLoggedIn is true.
            if (FB.IsLoggedIn)
            {
                e.AddAttribute("socId", FB.UserId);
                e.AddAttribute("country", Country);
                e.AddAttribute("sex", Gender);
                e.AddAttribute("birth", Birthdate);
            }
            e.AddMetric("level", UserData.Level);
            e.AddMetric("isDev", 0);
            e.AddAttribute("UID", UserData.GetPersistendUdid());
            e.AddMetric("money", AWSMobileController.TotalMoneyPaid);
            e.AddMetric("pay_count", AWSMobileController.PaymentCounter);
            e.AddMetric("kit", AWSMobileController.Kit);
            e.AddMetric("login_count", AWSMobileController.LoginCounter);
            
            Instance.AnalyticsManager.RecordEvent(e);
        }
    }

    #region Bing

    /// <summary>
    /// Sends facebook_first_enter once. The event is recorded before the flag is set, so the flag
    /// is stored even if sending it fails quietly.
    /// </summary>
    public static void FacebookFirstEnter()
    {
        if (AWSMobileController.FacebookFirstEnterFlag == 0)
        {
            Debug.LogError("Facebook first enter event");
            CustomEvent tmp = new CustomEvent("facebook_first_enter");
            tmp.AddMetric("t_log_play", AWSMobileController.GetLogGameTime());
            tmp.AddMetric("t_log_cal", AWSMobileController.GetLogCalendarTime());
            AWSMobileController.RecordEvent(tmp);

            AWSMobileController.FacebookFirstEnterFlag = 1;
        }
    }

    public static void LobbyFirstEnter()
    {
        if (AWSMobileController.LobbyFirstEnterFlag == 0)
        {
            Debug.LogError("Lobby first enter event");
            CustomEvent tmp = new CustomEvent("lobby_first_enter");
            tmp.AddMetric("t_log_play", AWSMobileController.GetLogGameTime());
            tmp.AddMetric("t_log_cal", AWSMobileController.GetLogCalendarTime());
            AWSMobileController.RecordEvent(tmp);

            AWSMobileController.LobbyFirstEnterFlag = 1;
        }
    }

    public static void LobbyFirstSlotClick()
    {
        if (AWSMobileController.LobbyFirstSlotClickFlag == 0)
        {
            Debug.LogError("Lobby first slot click");
            CustomEvent tmp = new CustomEvent("lobby_first_slot_click");
            tmp.AddMetric("t_log_play", AWSMobileController.GetLogGameTime());
            tmp.AddMetric("t_log_cal", AWSMobileController.GetLogCalendarTime());
            AWSMobileController.RecordEvent(tmp);

            AWSMobileController.LobbyFirstSlotClickFlag = 1;
        }
    }

    /// <summary>
    /// Sent on every shop open, not once. level_percent is added only while an XPBarController
    /// instance exists.
    /// </summary>
    public static void ShopOpen()
    {
        CustomEvent tmp = new CustomEvent("shop_open");
        tmp.AddMetric("t_log_play", AWSMobileController.GetLogGameTime());
        tmp.AddMetric("t_log_cal", AWSMobileController.GetLogCalendarTime());
        tmp.AddMetric("coins_left", UserData.Balance);
        tmp.AddMetric("boostersx2_left", UserData.BoosterX2);
        tmp.AddMetric("boostersx3_left", UserData.BoosterX3);
        tmp.AddMetric("boostersx4_left", UserData.BoosterX4);
        tmp.AddMetric("boostersx5_left", UserData.BoosterX5);
        if (XPBarController.Instance != null) tmp.AddMetric("level_percent", XPBarController.Instance.Progress);
        AWSMobileController.RecordEvent(tmp);
    }

    /// <summary>
    /// Sends one first-entry event per level, named with LastLevelName appended.
    /// </summary>
    public static void FirstSlotEnter()
    {
        if (AWSMobileController.FirstSlotEnterFlag == 0)
        {
            Debug.LogError("First slot enter " + AWSMobileController.LastLevelName);

            CustomEvent tmp = new CustomEvent("first_slot_enter_" + AWSMobileController.LastLevelName);
            tmp.AddMetric("t_log_play", AWSMobileController.GetLogGameTime());
            tmp.AddMetric("t_log_cal", AWSMobileController.GetLogCalendarTime());
            tmp.AddMetric("coins_left", UserData.Balance);
            tmp.AddMetric("boostersx2_left", UserData.BoosterX2);
            tmp.AddMetric("boostersx3_left", UserData.BoosterX3);
            tmp.AddMetric("boostersx4_left", UserData.BoosterX4);
            tmp.AddMetric("boostersx5_left", UserData.BoosterX5);
            int isFree = 0;
            // is_free is 0 while the player's level is below LastSlotLevelToUnlock and 1
            // otherwise; level 5 with unlock level 10 gives 0, level 10 gives 1.
            if (UserData.Level < AWSMobileController.LastSlotLevelToUnlock) isFree = 0; else isFree = 1;
            tmp.AddMetric("is_free", isFree);
            AWSMobileController.RecordEvent(tmp);

            AWSMobileController.FirstSlotEnterFlag = 1;
        }
    }

    public static void SlotEnter()
    {
        Debug.LogError("Slot enter " + AWSMobileController.LastLevelName);

        // Unlike the first-entry event, no separator is put between the name and the level.
        CustomEvent tmp = new CustomEvent("slot_enter" + AWSMobileController.LastLevelName);
        tmp.AddMetric("t_log_play", AWSMobileController.GetLogGameTime());
        tmp.AddMetric("t_log_cal", AWSMobileController.GetLogCalendarTime());
        tmp.AddMetric("coins_left", UserData.Balance);
        tmp.AddMetric("boostersx2_left", UserData.BoosterX2);
        tmp.AddMetric("boostersx3_left", UserData.BoosterX3);
        tmp.AddMetric("boostersx4_left", UserData.BoosterX4);
        tmp.AddMetric("boostersx5_left", UserData.BoosterX5);
        AWSMobileController.RecordEvent(tmp);
    }

    public static void SlotExit()
    {
        Debug.LogError("Slot exit " + AWSMobileController.LastLevelName);

        CustomEvent tmp = new CustomEvent("slot_closed" + AWSMobileController.LastLevelName);
        tmp.AddMetric("t_log_play", AWSMobileController.GetLogGameTime());
        tmp.AddMetric("t_log_cal", AWSMobileController.GetLogCalendarTime());
        tmp.AddMetric("coins_left", UserData.Balance);
        tmp.AddMetric("boostersx2_left", UserData.BoosterX2);
        tmp.AddMetric("boostersx3_left", UserData.BoosterX3);
        tmp.AddMetric("boostersx4_left", UserData.BoosterX4);
        tmp.AddMetric("boostersx5_left", UserData.BoosterX5);
        // XPBarController.Instance is read here without the null check ShopOpen uses. The three
        // counts come from the static fields below and are sent as they stand.
        tmp.AddMetric("level_percent", XPBarController.Instance.Progress);
        tmp.AddMetric("bonusgames", AWSMobileController.BonusGamesCount);
        tmp.AddMetric("scattercount", AWSMobileController.ScattersCount);
        tmp.AddMetric("bigwincount", AWSMobileController.BigWinsCount);
        AWSMobileController.RecordEvent(tmp);
    }

    /// <summary>
    /// Whole seconds since the Unix epoch in UTC; the cast drops the fractional part.
    /// </summary>
    public static long GetCurrentUnixTime()
    {
        var socialTime = System.DateTime.UtcNow -
            new System.DateTime(1970, 1, 1, 0, 0, 0);
        return (long)socialTime.TotalSeconds;
    }

    /// <summary>
    /// Natural log of seconds since startup, times 24, rounded to an int; at 100 s this gives 24 ×
    /// 4.605 ≈ 110.5, rounded to 111.
    /// </summary>
    public static double GetLogGameTime()
    {
        return Mathf.RoundToInt(24 * Mathf.Log(Time.realtimeSinceStartup));
    }
    /// <summary>
    /// The same log scale applied to the seconds elapsed since the stored first launch time.
    /// </summary>
    public static double GetLogCalendarTime()
    {
        long calendarSeconds = GetCurrentUnixTime() - AWSMobileController.FirstLaunchTime;
        return Mathf.RoundToInt(24 * Mathf.Log(calendarSeconds));
    }

    /// <summary>
    /// Set from outside this file. LastLevelName names both the per-level flag key and the slot
    /// events.
    /// </summary>
    public static string LastLevelName;
    public static int LastSlotLevelToUnlock;

    public static int BonusGamesCount;
    public static int ScattersCount;
    public static int BigWinsCount;

    #endregion
}
