/*
 * Holds the player's session state in static fields and properties. Most setters push the new
 * value straight onto the slot screen or lobby labels, formatted with LocalizationType in the
 * current language's culture. Balance, Win and BoostersTotal are chained: setting Balance resets
 * Win, and both refresh the booster count label. SaveUserData and LoadUserData round-trip a subset
 * of settings through a SavedData object stored in playerData.dat under the persistent data path,
 * and SavedDataBinder limits which types can be read back. StartupChangeStage queues a slot
 * request whose reply goes to ChangeStageResultProcesser, while UserStatusResultHandler copies a
 * status reply into the balance, level and stage fields.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using Debug = UnityEngine.Debug;


/// <summary>
/// Every member that holds data is static, so all callers share one copy for the whole run,
/// whatever instances exist.
/// </summary>
public class UserData {

    public static bool IsLoginPagePresent;
    public static int FirstSlotToLoad;
    public static bool NotFirstLoad;
    public static bool InstanceCheckDone;

    public const string DeviceTypeTablet = "iPad";


    public static string DeviceType = DeviceTypeTablet;
    public static string AddingUserNumber = "3000";


    public static string BuildVersion = "10";
    public static string ALPHABuildVersion = "10";
    public static string BundleVersion = "10"; 
    public static string RepotredVersion = "-1"; 

    public static bool MustUpdate = false;


    public static bool ShowNFL = false;
    public static bool MinBetOn = false;
    public static bool MinBetOnSplit1 = false;
    public static bool WinterEffects = false;

    public static bool FirstTimeLoad = false;

    public static bool PushTokenSent = false;

    public static bool LoginNotNeeded = false;
    public static bool FirstTimeRequest = false;

    public static SimpleJSON.JSONNode LastSpinResult = null;
    public static SimpleJSON.JSONNode LastUserStatus = null;
    private static SlotBase _currentSlot;
    public static bool GCAuthFailedOnce = false;

    public static bool FBconnected = false;

    //sound and music options
    public static bool MusicOn = true;
    public static bool SoundOn = true;
    public static bool PushNotifOn = false;

    //server name
    public static string ServerRoot = "https://game.example/";


    public static string ServerIP = "https://android.game.example/";


    /// <summary>
    /// The dictionary reference is readonly but its entries are not, so anything that adds a header
    /// here changes it for every request that reads this field.
    /// </summary>
    public static readonly Dictionary<string, string> Headers = new Dictionary<string, string> {
        {"Content-Type","application/x-www-form-urlencoded"}
    };

    public static int LastBet = 0;
    public static int LastLines = 0;
    public static int LastFreeSpins = 0;
    public static int LastFreeSpinsInNotification = 0;

    /// <summary>
    /// Both strings are built once, when the type is initialized, from the BundleVersion value at
    /// that moment; assigning BundleVersion later does not rebuild them.
    /// </summary>
    public static string StreamedResourcesURL = "https://game.example/Bundles/LevelsAndroidV" + BundleVersion + "/";
    public static string JSONResourcesURL = "https://game.example/Bundles/LevelsAndroidV" + BundleVersion + "/";
    //default level
    public static string LevelName = LoginPageName;

    //login screen name
    public const string LoginPageName = "LoginPage";

    public static string ETCtime = string.Empty;
    private static string _saveVersion = "1.0.9";
    public static int CurrentTimeStamp = 0;

    const string LabelNumDecimalsFormat = "N0";
    /// <summary>
    /// "N0" groups digits and shows no decimals, so 1234567 shows as "1,234,567" under an English
    /// culture and "1.234.567" under a German one.
    /// </summary>
    public static string LocalizationType = UserData.LabelNumDecimalsFormat;

    private static int _bet;
    private static int _lines;
    private static int _totalBet;
    private static int _win;
    private static int _stage;
    private static int _balance;
    private static int _boostersTotal;
    private static int _gems;

    /// <summary>
    /// Public backing field of NewFreeSpins; writing it directly is equivalent, since that
    /// property's setter has no side effects.
    /// </summary>
    public static int _newfreeSpins;
    private static int _freeSpins;

    public static bool FreeSpinsActive;
    public static int FreeSpinsWin;

    public static string Nonce;

    // set to -1 if not logged in
    public static int LoginType = -1;
    public static class LoginTypes { public const int GC = (int)global::LoginTypes.GC, Facebook = (int)global::LoginTypes.Facebook, Guest = (int)global::LoginTypes.Guest, None = (int)global::LoginTypes.None; }


    public static int Points;
    public static int Uid;
    public static int Split;
    public static int AssignedFBid = 0;
    public static int SavedGuestUid = 0;

    public static int BonusTimer;
    public static int BonusCoinsCollected;

    public static int Level;
    public static int PointsTolvlup;
    public static bool IsLvlUp;
    public static int LvlUpCoins;

    public static int Maxbet = 4;
    public static int Maxlines = 20;

    public static bool SpinOverFlag;
    public static bool IsAutoSpin;
    public static int TotalWin;

    public static bool FbMergeWasMade = false;
    public static bool AppRated = false;
    public static bool BonusGameAvailable = false;

    public static List<int> LoadedSlots = new List<int>();

    public static List<int> RegisteredLoginTypes = new List<int>();


    //BOOSTERS
    public static string BoosterActivate = string.Empty;

    public static int BoosterX2;
    public static int BoosterX3;
    public static int BoosterX4;
    public static int BoosterX5;

    /// <summary>
    /// The getter always sums the four per-multiplier counters, so _boostersTotal is never what
    /// callers read.
    /// </summary>
    public static int BoostersTotal
    {
        get
        {
            return BoosterX2 + BoosterX3 + BoosterX4 + BoosterX5;
        }
        // The assigned value is ignored: any assignment, such as the BoostersTotal = 0 calls in
        // Win and Balance, only recomputes the sum and refreshes the booster count label.
        set { int total = BoosterX2 + BoosterX3 + BoosterX4 + BoosterX5; _boostersTotal = total; if (SlotGui.Instance != null) SlotGui.Instance.GUI_BoosterCountTotal.text = total.ToString(); }
    }

    public static bool FreeSpinsInit;
    public static bool FreeSpinsStarted;

    public static int BonusGameCoinsWonSoFar;
    public static int EarnedOnFreeSpins;
    public static bool OnSlotScreen;
    public static int CoinsWonInBonusGame = 0;


    //Making slot lists
    public static int[] Slots;

    public static List<int> PreviousSlots;
    public static List<int> TmpSlots;

    public static List<int> UnlockSlots = new List<int>();
    public static List<int> BoughtSlots = new List<int>();

    public static int FBAutoSpinCount = 0;
    public static bool IsNew = false;
    public static bool RiskGameAvailable;
    public static int[] AvailableStages;

    //game camera position 
    public static Vector2 LobbyCamPos = Vector2.zero;

    public static RectTransform LobbyRect = null;

    //free coin nitification times
    public static DateTime FreeCoinsLastClickTime;
    public static DateTime SalesCheckLastTime;
    //free coins for friend
    public static Dictionary<string, DateTime> FriendCoinSent = new Dictionary<string, DateTime>();


    //store data for current slot
    public static int LastSpinBalance { get; set; }
    public static int Multiplier { get; set; }
    public static int BetIndex { get; set; }
    /// <summary>
    /// A 5 by 3 grid of ints, all zero until something stores a spin into it.
    /// </summary>
    public static int[,] PreviousSpin = new int[5,3];


    public UserData()
    {
    }

    public static bool IsSetLocaleFirstRun = false;

    /// <summary>
    /// SaveUserData and LoadUserData each create their own local formatter, and only the one in
    /// LoadUserData gets the SavedDataBinder.
    /// </summary>
    public static BinaryFormatter bf = new BinaryFormatter();


    private static NetworkRequestEvent nre;
    private static GameEventsQueue NetworkRequestsQueue;


    public static int Bet
    {
        get { return _bet; }
        set
        {
            _bet = value;

            // The label is written only while SlotBase.Instance exists, and the write goes through
            // SlotGui.Instance, so both must be set together; the same holds for Lines and
            // TotalBet.
            if (SlotBase.Instance != null)
            {
                SlotGui.Instance.GUI_BetLabel.text = _bet.ToString(LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }
        }
    }

    public static int Lines
    {
        get { return _lines; }
        set
        {
            _lines = value;

            if (SlotBase.Instance != null)
            {
                SlotGui.Instance.GUI_LinesLabel.text = _lines.ToString(LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }
        }
    }

    public static int TotalBet
    {
        get { return _totalBet; }
        set
        {
            _totalBet = value;

            if (SlotBase.Instance != null)
            {
                SlotGui.Instance.GUI_TotalBetLabel.text = _totalBet.ToString(LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }
        }
    }

    public static int Win
    {
        get { return _win; }
        set
        {
            _win = value;
            // During free spins the label shows the running FreeSpinsWin instead of the value just
            // stored, so Win = 0 then leaves that total visible. Every assignment ends by
            // refreshing the booster count label.
            if (SlotGui.Instance != null)
            {
                if (!FreeSpinsActive)
                {
                    SlotGui.Instance.GUI_WinLabel.text = _win.ToString(LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
                }
                else
                {
                    SlotGui.Instance.GUI_WinLabel.text = FreeSpinsWin.ToString(LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
                }
            }
            BoostersTotal = 0;
        }
    }

    public static int Stage
    {
        get { return _stage; }
        set
        {
            // Only stores the value; unlike the other setters it touches no label.
            if (_stage != value)
            {
                _stage = value;

            }
        }
    }

    public static int Balance
    {
        get { return _balance; }
        set
        {
            _balance = value;

            // Example: Balance = -5 stores -5, logs, then the nested Balance = 0 runs the whole
            // setter with 0. The outer call then resumes with _balance already 0, so Win is reset
            // and the labels show 0 twice.
            if (_balance < 0)
            {
                Debug.LogError("Balance went negative, setting balance to zero");
                Balance = 0;
            }

            // Every balance change clears Win, so a caller that wants to show a win must set Win
            // after Balance.
            Win = 0;

            // The lobby and slot labels are updated independently, so either screen may be absent.
            if (SlotGui.Instance != null) SlotGui.Instance.GUI_BalanceLabel.text = _balance.ToString(LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            if (Lobby.Instance != null) Lobby.Instance.CoinsLabel.text = _balance.ToString(LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            BoostersTotal = 0;
        }
    }

    public static int Gems
    {
        get { return _gems; }
        set
        {
            _gems = value;

            if (Lobby.Instance != null)
            {
                Lobby.Instance.GemsLabel.text = _gems.ToString(LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }

            if (SlotGui.Instance != null)
            {
                SlotGui.Instance.GemsLabel.text = _gems.ToString(LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }
        }
    }

    private static bool _thisSessionNflShown = false;
    public static bool ThisSessionNFLShown
    {
        get { return _thisSessionNflShown; }
        set
        {
            // Every assignment writes an error-level log entry, even when the value is unchanged.
            Debug.LogError("Set");
            _thisSessionNflShown = value;
        }
    }

    public static int FreeSpins
    {
        get { return _freeSpins; }
        set
        {
            bool minus1 = false;
            // minus1 is true only when the count rises by more than one. Example: 3 to 2 gives a
            // difference of -1, so the label updates; 2 to 10 gives 8, so the new value is stored
            // but the label keeps its old text.
            if (value - _freeSpins <= 1) minus1 = false;
            else minus1 = true;
            _freeSpins = value;
            if (SlotGui.Instance != null && SlotGui.Instance.GUI_FreeSpinsCountLabel != null && !minus1) SlotGui.Instance.GUI_FreeSpinsCountLabel.text = value.ToString();
        }
    }

    public static int NewFreeSpins
    {
        get { return _newfreeSpins; }
        set
        {
            _newfreeSpins = value;

        }
    }


    /// <summary>
    /// Maps the BoosterActivate string to its counter. An empty string (the default) or any other
    /// text returns -1.
    /// </summary>
    public static int NumBoostersLeft()
    {
        switch (BoosterActivate)
        {
            case "x2":
                return BoosterX2;
            case "x3":
                return BoosterX3;
            case "x4":
                return BoosterX4;
            case "x5":
                return BoosterX5;
            default:
                return -1; //shouldn't happend
        }
    }

    private void Start()
    {
        DebugConsole.Log("User data initialized!");
        LoadUserData(string.Empty);
        DebugConsole.Log("Loaded UID:" + UserData.Uid);
    }

    public static void WebSave(string prefKey, object serializableObject)
    {
    }

    public static object WebLoad(string prefKey)
    {
        return null;
    }

    public static string GetPersistendUdid()
    {
        // The same identifier is the starting input of GetUserHash.
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// Writes playerData.dat plus the optional suffix, replacing any existing file. LoadUserData
    /// always reads the unsuffixed name and restores most of these fields but not PlayerID, Split
    /// or SalesCheckLastTime, so a new persisted field must be added here and in LoadUserData.
    /// </summary>
    public static void SaveUserData(int saveID, string backupfilename = "")
    {
        var bf = new BinaryFormatter();
        var data = new SavedData();
        data.PlayerID = saveID;
        data.SavedGuestUid = SavedGuestUid;
        data.AssignedFBid = AssignedFBid;
        data.FBMergeWasMade = FbMergeWasMade;
        data.AppRated = AppRated;
        data.LoadedSlots = LoadedSlots;
        data.RegisteredLoginTypes = RegisteredLoginTypes;
        data.Split = Split;
        data.MusicOn = MusicOn;
        data.SoundOn = SoundOn;
        data.LoginType = LoginType;
        // The version string round-trips: LoadUserData replaces _saveVersion with the stored
        // value, and that is what later saves write.
        data.SaveVersion = _saveVersion;
        data.FreeCoinsLastClickTime = FreeCoinsLastClickTime;
        data.SalesCheckLastTime = SalesCheckLastTime;
        data.FriendCoinSent = FriendCoinSent;
        data.PushTokenSent = PushTokenSent;
        data.LobbyCamPosX = LobbyCamPos.x;
        data.LobbyCamPosY = LobbyCamPos.y;
        data.NotFirstLoad = NotFirstLoad;
        data.IsSetLocaleFirstRun = IsSetLocaleFirstRun;
        bool exceptionHappend = false;

        try
        {
            var file = File.Open(Application.persistentDataPath + "/playerData.dat" + backupfilename, FileMode.Create);
            bf.Serialize(file, data);
            file.Close();
        }
        catch
        {
            exceptionHappend = true;
            Debug.LogError("Saving issue! Proceeding without saving and removing old file");
        }

        // On any write failure the possibly partial file is deleted, both at the normal path and
        // at the same path prefixed with "/private", so a later load finds no file instead of a
        // truncated one.
        if (exceptionHappend)
        {
            try
            {
                File.Delete(Application.persistentDataPath + "/playerData.dat" + backupfilename);
                File.Delete("/private" + Application.persistentDataPath + "/playerData.dat" + backupfilename);
            }
            catch
            {
                Debug.LogError("Failed deleting old save file");
            }
        }
    }

    public static void EraseUserData()
    {
        File.Delete(Application.persistentDataPath + "/playerData.dat");
        PushTokenSent = false;
        SavedGuestUid = 0;
        AssignedFBid = 0;
        FbMergeWasMade = false;
        AppRated = false;
        LoadedSlots = new List<int>();
        RegisteredLoginTypes = new List<int>();
        MusicOn = true;
        SoundOn = true;
        LoginType = LoginTypes.None;
        _saveVersion = "1.0.9";
        FreeCoinsLastClickTime = DateTime.MinValue;
        FriendCoinSent = new Dictionary<string, DateTime>();
        IsSetLocaleFirstRun = false;
        NotFirstLoad = false;
        LobbyCamPos = Vector2.zero;
    }

    /// <summary>
    /// Returns false when the file is missing or cannot be read or deserialized, and true
    /// otherwise. On false every field keeps its current value.
    /// </summary>
    public static bool LoadUserData(string filename = "")
    {
        var data = new SavedData();
        var brokeFile = false;
        // Any exception, including the SerializationException that SavedDataBinder throws for a
        // type it does not allow, lands in the catch and returns false.
        try
        {
            if (File.Exists(Application.persistentDataPath + "/playerData.dat"))
            {
                var bf = new BinaryFormatter();
                // The binder is consulted for each type named in the stream, so a file that names
                // other types stops deserialization.
                bf.Binder = new SavedDataBinder();
                using (var file = File.Open(Application.persistentDataPath + "/playerData.dat", FileMode.Open))
                {
                    data = (SavedData)bf.Deserialize(file);
                }
            }
            else
            {
                return false;
            }
        }
        catch
        {
            //if file error occured
            return false;
        }

        //some checks just in case
        if (data != null)
        {
            // Only device settings and flags are restored here; balance, level and the like come
            // from the server.
            PushTokenSent = data.PushTokenSent;
            SavedGuestUid = data.SavedGuestUid;
            AssignedFBid = data.AssignedFBid;
            FbMergeWasMade = data.FBMergeWasMade;
            AppRated = data.AppRated;
            LoadedSlots = data.LoadedSlots;
            // A save without a LoadedSlots list gets a fresh one holding only
            // SlotType.VegasSpinner; RegisteredLoginTypes falls back the same way to
            // LoginType.Guest.
            if (LoadedSlots == null)
            {
                LoadedSlots = new List<int>();
                LoadedSlots.Add((int)SlotType.VegasSpinner);
            }
            RegisteredLoginTypes = data.RegisteredLoginTypes;
            if (RegisteredLoginTypes == null)
            {
                RegisteredLoginTypes = new List<int>();
                RegisteredLoginTypes.Add((int)global::LoginType.Guest);
            }
            MusicOn = data.MusicOn;
            SoundOn = data.SoundOn;
            LoginType = data.LoginType;
            _saveVersion = data.SaveVersion;
            FreeCoinsLastClickTime = data.FreeCoinsLastClickTime;
            FriendCoinSent = data.FriendCoinSent;
            IsSetLocaleFirstRun = data.IsSetLocaleFirstRun;
            NotFirstLoad = data.NotFirstLoad;
            LobbyCamPos = new Vector2(data.LobbyCamPosX, data.LobbyCamPosY);

            // Runs after IsSetLocaleFirstRun has been restored from the file.
            LocalizationSettings.LoadLanguage();
        }

        return true;
    }


    //called from web level
    public static void ChangeStageResultProcesser(SimpleJSON.JSONNode json)
    {
        // Reports the balance, points and gems held before this reply is applied.
        AWS.AWSSlot.BalancePointsIncomeEvent(UserData.Balance, UserData.Points, UserData.Gems);
        UserData.Nonce = (string)json["nonce"];
        // Maxlines and Lines are taken from the reply before the success check, so they change
        // even when access was refused; the Lines setter also refreshes its label.
        UserData.Maxlines = json["data"]["lines"]["max"].AsInt;
        UserData.Lines = json["data"]["lines"]["max"].AsInt;

        // On failure Stage becomes -1 and the Lobby scene is loaded, but the code after this block
        // still runs.
        if (!json["success"].AsBool)
        {
            DebugConsole.LogError("Slot access has expired");
            Stage = -1;
            Application.LoadLevel("Lobby");
        }
        Debug.LogError("CALLBACK");

        // SlotBase.Instance may be null here, for example after the lobby load above.
        if (SlotBase.Instance != null)
        {
            SlotBase.Instance.UpdateLabels(true);
        }
    }
    /// <summary>
    /// Called on startup
    /// </summary>
    public static void StartupChangeStage()
    {
        // Stage must already hold the wanted slot id, because it is read when the request is
        // built.
        var changeStageRequest = new NetworkRequestEvent(true, "user/slot", new string[] { "slot_id=" + Stage });
        // The handler is attached before the request is queued, so the reply cannot arrive without
        // it.
        changeStageRequest.ResponceReseived += ChangeStageResultProcesser;
        NetworkRequests.GlobalNetQueue.AddEvent(changeStageRequest);
    }

    public static void UserStatusResultHandler(SimpleJSON.JSONNode requestResult)
    {
        if (requestResult == null)
        {
            ExceptionsHandler.UserStatusException();
            return;
        }
        // Balance is assigned first, which clears Win and refreshes the balance labels before the
        // level fields change.
        DebugConsole.LogError("Init handler called!");
        // Update balance
        Balance = requestResult["data"]["status"]["balance"].AsInt;
        Split = requestResult["data"]["split"].AsInt; // user_split_id
        Points = requestResult["data"]["status"]["points"].AsInt;
        PointsTolvlup = requestResult["data"]["status"]["next_level"]["points"].AsInt;
        Level = requestResult["data"]["status"]["level"].AsInt;
        Points = requestResult["data"]["status"]["points"].AsInt;
        Level = requestResult["data"]["status"]["level"].AsInt;
        // AvailableStages is replaced with a new array sized to the reply's slot list, so an empty
        // list gives a zero-length array instead of keeping the old entries.
        AvailableStages = new int[requestResult["data"]["status"]["slots"].Count];
        for (var i = 0; i < requestResult["data"]["status"]["slots"].Count; i++)
        {
            AvailableStages[i] = requestResult["data"]["status"]["slots"][i].AsInt;
        }
    }

    /// <summary>
    /// Hashes the device identifier with a fixed suffix only when playerID is non-empty and
    /// hashForFB is false; in every other case it hashes FB.UserId. The text of playerID is used
    /// only for that emptiness check.
    /// </summary>
    public static string GetUserHash(string playerID = "", bool hashForFB = false)
    {
        string devString = string.Empty;

        devString = SystemInfo.deviceUniqueIdentifier + "+USER_HASH_SALT";


        //if unoauthenticated or we need the FB id
        if (playerID == string.Empty)
        {
            devString = FB.UserId;
        }

        if (hashForFB)
        {
            devString = FB.UserId;
        }


        // The input is encoded as UTF-8 and hashed with MD5, giving 16 bytes.
        UTF8Encoding enc = new UTF8Encoding();
        Byte[] data = enc.GetBytes(devString);

        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        Byte[] result = md5.ComputeHash(data);


        string strResult = string.Empty;
        for (int i = 0; i < result.Length; i++)
        {
            // Each byte becomes two lowercase hex digits; for example 10 turns into "a", then "0a"
            // after padding, so the result is 32 characters.
            strResult += System.Convert.ToString(result[i], 16).PadLeft(2, '0');
        }

        // The string is already 32 characters long, so this padding adds nothing.
        return strResult.PadLeft(32, '0');
    }

    /// <summary>
    /// Returns a 32-character lowercase hex MD5 of s.
    /// </summary>
    public static string ComputeHash(string s)
    {
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        // Encoding.Default depends on the runtime and platform, so text outside ASCII can give a
        // different hash from GetUserHash, which uses UTF-8.
        byte[] hash = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(s));
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// NoInlining keeps this method in its own stack frame, so frame 1 below is its caller.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string GetCurrentMethod()
    {
        StackTrace st = new StackTrace();
        // Frame 0 is this method and frame 1 is whoever called it, so the result is the caller's
        // method name.
        StackFrame sf = st.GetFrame(1);

        return sf.GetMethod().Name;
    }


    /// <summary>
    /// An ascending table of 101 values starting at 0.
    /// </summary>
    public static readonly int[] PreviousLevels = new int[]
    {
        0,
        125,
        625,
        2500,
        7000,
        17000,
        23000,
        36500,
        70250,
        126500,
        246500,
        290250,
        355875,
        487125,
        732125,
        1152125,
        1242125,
        1377125,
        1627125,
        2067125,
        2787125,
        2933375,
        3152750,
        3546500,
        4221500,
        5301500,
        5492750,
        5779625,
        6285875,
        7140875,
        8490875,
        8738375,
        9109625,
        9784625,
        10954625,
        12844625,
        13182125,
        13688375,
        14588375,
        16118375,
        18548375,
        18998375,
        19673375,
        20939000,
        23189000,
        26901500,
        27576500,
        28589000,
        30417125,
        33567125,
        38629625,
        39529625,
        40879625,
        43410875,
        47910875,
        55335875,
        56685875,
        58710875,
        62367125,
        68667125,
        78792125,
        80592125,
        83292125,
        88073375,
        96173375,
        108998375,
        111248375,
        114623375,
        120810875,
        131610875,
        149160875,
        152535875,
        157598375,
        166598375,
        181898375,
        206198375,
        210698375,
        217448375,
        230104625,
        252604625,
        289729625,
        296479625,
        306604625,
        324885875,
        356385875,
        407010875,
        416010875,
        429510875,
        453417125,
        493917125,
        558042125,
        569292125,
        586167125,
        617104625,
        671104625,
        758854625,
        774604625,
        798229625,
        840417125,
        912417125,
        1027167125,
    };
}

/// <summary>
/// BinaryFormatter stores every field, including private _playerLevel. SavedDataBinder matches this
/// class by its full name, so renaming or moving it makes existing save files fail to load.
/// </summary>
[Serializable]
internal class SavedData
{
    public int SavedGuestUid;
    public int AssignedFBid;


    // the ID of the player
    public int PlayerID;
    // the id of the facebookUser that has attached some data
    public int FBuserID;
    int _playerLevel;

    /// <summary>
    /// Deserialization does not run field initializers, so this default only matters for objects
    /// created with new, and SaveUserData overwrites it anyway.
    /// </summary>
    public string SaveVersion = "1.0.8";

    public bool FBMergeWasMade;
    public bool AppRated;

    //facebook settings
    public bool FirstTimeLoadScreen = false;
    public bool FirstTimeFBConnectTry = false;
    public bool FirstTimeFBConnectSuccess = false;
    public bool FirstTimeFBConnectFail = false;
    public bool FirstTimeMaybeLater = false;


    public bool FirstTimeInLobby = false;
    public bool FirstTimeLevelLoad = false;

    public bool FirstTimeMaxBet = false;
    public bool FirstTimeBooster = false;
    /// <summary>
    /// SaveUserData never fills this field or the other first-time and popup flags, so they keep
    /// their defaults in every file it writes.
    /// </summary>
    public List<int> FirstTimeLoadedLevels;

    public int Split = 0;

    public DateTime FreeCoinsLastClickTime;
    public DateTime SalesCheckLastTime;

    //free coins for friend
    public Dictionary<string, DateTime> FriendCoinSent;

    public bool MusicOn;
    public bool SoundOn;

    public bool PushTokenSent;


    public List<int> LoadedSlots;
    public List<int> RegisteredLoginTypes;

    //set to -1 if not logged in!
    public int LoginType = -1;

    public int TimesSpinClicked;

    public bool IsSetLocaleFirstRun = false;

    public float LobbyCamPosX;
    public float LobbyCamPosY;
    public bool NotFirstLoad;

    public bool FreeSlotsPopupShown;
    public bool FreeSlotsEndPopupShown;
}

/// <summary>
/// Lets LoadUserData resolve only SavedData, DateTime, Int32, String and the generic collections in
/// System.Collections.Generic.
/// </summary>
internal sealed class SavedDataBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        // The generic collection check is a prefix match, so any type whose name starts with that
        // namespace is accepted, for example List`1 of Int32 or Dictionary`2 of String and
        // DateTime.
        if (typeName == typeof(SavedData).FullName || typeName == "System.DateTime" || typeName == "System.Int32" || typeName == "System.String"
            || typeName.StartsWith("System.Collections.Generic.", StringComparison.Ordinal))
        {
            // The accepted type is resolved from the assembly name written in the stream.
            return Type.GetType(typeName + ", " + assemblyName);
        }
        // Throwing here stops deserialization, and LoadUserData turns that into a false return.
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}

/// <summary>
/// Yes is 0, so an unset AN_Bool reads as Yes.
/// </summary>
public enum AN_Bool { Yes=0, No=1}
public enum AN_CameraCaptureType { Thumbnail=0, FullSizePhoto=1}
public enum AN_InAppType { Consumable=0, NonConsumable=1, Subscription=2}
/// <summary>
/// Every value is set explicitly and the declared order differs from numeric order, so reordering
/// members does not change their numbers.
/// </summary>
public enum AN_LicenseRequestResult { 
	RESULT_LICENSED = 0,
	RESULT_NOT_LICENSED = 2, // No licensed
	RESULT_RETRY = 1, // Market error
	ERROR_NON_MATCHING_UID = 7,
	ERROR_NOT_MARKET_MANAGED = 8,
	ERROR_CHECK_IN_PROGRESS = 3,
	ERROR_INVALID_PACKAGE_NAME = 4,
	ERROR_INVALID_PUBLIC_KEY = 5,
	ERROR_MISSING_PERMISSION = 6,
	ERROR_UNKNOWN = 9
}
public enum AN_PlusBtnAnnotation {ANNOTATION_NONE = 0, ANNOTATION_BUBBLE = 1, ANNOTATION_INLINE = 2}
public enum AN_PlusBtnSize  {SIZE_SMALL = 0, SIZE_MEDIUM= 1, SIZE_TALL = 2, SIZE_STANDARD=3}
public enum AN_SoomlaEventType {SOOMLA_EVENT_STARTED = 1, SOOMLA_EVENT_FINISHED = 2, SOOMLA_EVENT_CNACELED = 3, SOOMLA_EVENT_FAILED = 4}
public enum AN_SoomlaSocialProvider {FACEBOOK = 1 , TWITTER=2, GOOGLE=3, INSTAGRAM=4}
/// <summary>
/// A value type, so each assignment copies all six fields, and changing a copy leaves the original
/// as it was.
/// </summary>
public struct AchievementListDescription
{
	public AchievementsType Type;
	public int Level;
	public int CurrentProgress;
	public int FullProgress;
	public int Reward;
	public int Number;
}
/// <summary>
/// No explicit values, so members number from 0 in declared order; inserting one shifts the numbers
/// of all that follow.
/// </summary>
public enum AchievementsType
{
	MasterBooster,
	SpinToWin,
	BestWinner,
	HeroSlots,
	ThanksGiving,
	MaxBet,
	LikeMiniGames,
	BonusKing,
	Adventurer
}
