/*
 * Signs the player in through the Facebook SDK and then logs in to the game server, all inside one
 * coroutine that polls each frame. SDK callbacks set boolean flags, and NextFrame waits on each
 * flag in turn, so init, read login, a one-time publish request, the permission check and the
 * profile fetch always run in that order. The collected id, token, locale and build version are
 * joined into a URL-encoded query, encrypted and posted to api/login/init. A successful reply is
 * decrypted and passed through ResponceReseived to the timer, the statistics handler and
 * ResultHandler, which store the session and profile. Any failure shows a popup and reloads the
 * login scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SimpleJSON;
using LoginPageSpace;
using Facebook.MiniJSON;


namespace LoginPageSpace
{
    class FacebookLoginEvent : NetworkEvent
    {
        /// <summary>
        /// Completion flags. Each is set only by its SDK callback, or directly when the step is
        /// skipped, and NextFrame polls them; a flag that is never set keeps the coroutine waiting.
        /// </summary>
        bool _isInitComplete = false;
        bool _isLoginComplete = false;
        bool _isPublishLoginComplete = false;
        bool _isGetnameComplete = false;
        bool _isGetlocationComplete = false;

        string _hash = null;
        /// <summary>
        /// Filled just before the login query is built and used only to build it.
        /// </summary>
        string _facebookId = null;
        string _facebookToken = null;
        string _accountType = null;
        string _locale = null;
        string _version = null;

        /// <summary>
        /// Set by OnGetPermissionsComplete. OnGetnameComplete reads the birthday only when the
        /// first is true, and starts the country lookup only when the second is true.
        /// </summary>
        bool _isBDayPermissionApproved = false;
        bool _isLocationPermissionApproved = false;
        /// <summary>
        /// Set at the end of OnGetPermissionsComplete on success and on error alike, so the wait on
        /// it ends even when the permission query fails.
        /// </summary>
        bool _isPermissionCheckDone = false;

        public FacebookLoginEvent() : base()
        {
        }

        /// <summary>
        /// Each yield return null hands control back until the next iteration, so every while loop
        /// below is a per-frame poll of a flag.
        /// </summary>
        public override IEnumerable NextFrame()
        {
            // 1 marks the Facebook path, the Game Center path uses 0 and a failure resets it to
            // -1. It is saved at once, so the choice is stored even if the login is cut short.
            UserData.LoginType = UserData.LoginTypes.Facebook;
            UserData.SaveUserData(UserData.Uid);

            // When the SDK is already initialized, OnInitComplete will not be called, so the flag
            // is set here instead.
            if (!FB.IsInitialized)
            {
                FB.Init(OnInitComplete);
            }
            else
            {
                _isInitComplete = true;
            }

            while (!_isInitComplete)
            {
                yield return null;
            }

            // An existing session skips the login dialog. On a declined login, OnLoginComplete
            // reloads the scene and never sets the flag.
            if (!FB.IsLoggedIn)
            {
                FB.LogInWithReadPermissions("email,public_profile,user_friends,user_birthday,user_location", OnLoginComplete);
            }
            else
            {
                _isLoginComplete = true;
            }

            // IsInterrupted also ends this wait and leads to the else branch at the end, which
            // logs and stops without calling OnFinish.
            while (!_isLoginComplete && !IsInterrupted)
            {
                yield return null;
            }

            if (!IsInterrupted)
            {

                // The key is written right after the publish request is made, whatever its
                // outcome, so only the first login on a device asks for publish_actions. Later
                // logins set the flag directly.
                if (PlayerPrefs.HasKey("LoginPostPublish"))
                {
                    _isPublishLoginComplete = true;
                }
                else
                {
                    FB.LogInWithPublishPermissions("publish_actions", OnPublishLoginComplete);
                    PlayerPrefs.SetString("LoginPostPublish", "true");
                    PlayerPrefs.Save();
                }

                // OnPublishLoginComplete sets this flag either after its start_play post returns
                // or at once when publish was not granted.
                while (!_isPublishLoginComplete)
                {
                    yield return null;
                }
                if (FB.IsLoggedIn) {
                    FB.API("/me?fields=permissions", HttpMethod.GET, OnGetPermissionsComplete);
                }
                else {
                    ReloadLoginPage();
                }

                while (!_isPermissionCheckDone) {
                    yield return null;
                }

                // By this point _isPermissionCheckDone is always true, so the branch depends on
                // FB.IsLoggedIn alone. FBconnected is set before the profile request goes out.
                if (FB.IsLoggedIn && _isPermissionCheckDone) {
                    UserData.FBconnected = true;
                    FB.API("/me?fields=first_name,name,gender,currency,location,birthday", HttpMethod.GET, OnGetnameComplete);
                }
                else {
                    ReloadLoginPage();
                }

                while (!_isGetnameComplete || !_isGetlocationComplete) {
                    yield return null;
                }

                // The id and token are read from the SDK only after all the Facebook steps have
                // run.
                _facebookId = FB.UserId;
                _facebookToken = FB.AccessToken;
                _accountType = "fb";
                _locale = LocalizationSettings.GetStringLanguage();
                _version = UserData.BuildVersion;

                // Each value is escaped before joining, so an & or = inside a value cannot split a
                // field. The result has the shape ext_id=…&ext_token=…&acc_type=fb&locale=…&ver=….
                string message = "ext_id=" + WWW.EscapeURL(_facebookId) + "&ext_token=" + WWW.EscapeURL(_facebookToken)
                    + "&acc_type=" + WWW.EscapeURL(_accountType) + "&locale=" + WWW.EscapeURL(_locale) + "&ver=" + WWW.EscapeURL(_version);

                // The device token is added only when one has been obtained.
                if (GetDevicePushTokenEvent.Token != string.Empty)
                {
                    message = message + "&device_token=" + WWW.EscapeURL(GetDevicePushTokenEvent.Token);
                }
                // The whole query is encrypted and then escaped again, because the cipher text
                // travels as the value of the single form field data. ASCII is enough here because
                // the escaped text is ASCII.
                string encodedMessage = "data=" + WWW.EscapeURL(AES.Encrypt(message));
                byte[] postData = System.Text.Encoding.ASCII.GetBytes(encodedMessage.ToCharArray());

                WWW www = new WWW(UserData.ServerIP + "api/login/init", postData, UserData.Headers);

                while (!www.isDone)
                {
                    yield return null;
                }

                // The reply body is encrypted as well and is decrypted before parsing. A transport
                // error and "success" false both lead to ReloadLoginPage.
                if (string.IsNullOrEmpty(www.error))
                {
                    JSONNode json = JSON.Parse(AES.Decrypt(www.text));
                    if (json["success"].AsBool == true)
                    {
                        // The handlers are subscribed just before the event is raised, in this
                        // order: server time, statistics, then ResultHandler, which stores the
                        // session.
                        ResponceReseived += GlobalTimer.TimeResultProcesser;
                        ResponceReseived += AWS.AWSSlot.StatisticsResultHandler;
                        ResponceReseived += ResultHandler;
                        OnResponceReseived(json);
                        // Clearing IsActive marks the event as done. OnFinish below runs for both
                        // the success and the failure branches.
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
                OnFinish();
            }
            else
            {
                Debug.LogError("Interrupted");
                yield break;
            }
        }

        /// <summary>
        /// Copies the login reply into the session. Uid is set first because the SaveUserData call
        /// at the end stores under it.
        /// </summary>
        void ResultHandler(JSONNode json)
        {
            UserData.Uid = json["data"]["id"].AsInt;

            // The nonce is replaced only when the node's text form is longer than 6 characters. An
            // absent or short value keeps the previous UserData.Nonce.
            if (json["nonce"].ToString().Length > 6)
            {
                UserData.Nonce = (string)(json["nonce"]);
            }

            // Keeps RegisteredLoginTypes free of duplicates when the same login type is used
            // again.
            if (!UserData.RegisteredLoginTypes.Contains(UserData.LoginType))
            {
                UserData.RegisteredLoginTypes.Add(UserData.LoginType);
            }

            UserStatus.ParseTemp(json);

            OffersManager.OffersHandlerN(json);
            AchievementsManager.AchievementsHandler(json["data"]["achievments"]);
			ShowcaseManager.LoginShowcaseHandler(json["data"]["showcase"]);
            // is_new overwrites UserData.IsNew only when the reply contains it.
            if (json["data"]["is_new"] != null)
            {
                UserData.IsNew = json["data"]["is_new"].AsBool;
            }
            UserData.SaveUserData(UserData.Uid);
        }

        /// <summary>
        /// Shows the error popup and resets the stored login type to -1, so the saved data no
        /// longer names Facebook. It then sets the preloader target before loading the login scene.
        /// </summary>
        void ReloadLoginPage()
        {
            IOSNativePopUpManager.showMessage("Error", "Cannot login, try again later or choose different login type");
            UserData.LoginType = UserData.LoginTypes.None;
            UserData.SaveUserData(UserData.Uid);
            PreloaderLevelName.LevelName = UserData.LoginPageName;
            Application.LoadLevel(UserData.LoginPageName);
        }

        /// <summary>
        /// Does nothing on a test login page. Otherwise it loads PreloaderPage with Lobby as the
        /// target level.
        /// </summary>
        void LoadPreloader()
        {
            if (LoginPage.Instance.IsTestObject) return;
            PreloaderLevelName.LevelName = "Lobby";
            Application.LoadLevel("PreloaderPage");
        }

        private void OnInitComplete()
        {
            _isInitComplete = true;
        }

        /// <summary>
        /// A declined or cancelled login reloads the current scene instead of setting
        /// _isLoginComplete. The coroutine's wait then ends only through IsInterrupted or the scene
        /// change.
        /// </summary>
        private void OnLoginComplete(FBResult result)
        {
            JSONNode json = JSONNode.Parse(result.Text);
            if (json["is_logged_in"].AsBool)
            {
                _isLoginComplete = true;
            }
            else
            {
                Debug.LogError("Is login complete = " + _isLoginComplete);
                UserData.LoginType = UserData.LoginTypes.None;
                UserData.SaveUserData(UserData.Uid);
                Application.LoadLevel(Application.loadedLevelName);
            }
        }
        /// <summary>
        /// When publish access is granted, it posts a start_play action with the game id marked as
        /// explicitly shared, and sets the flag in that post's callback whatever its result. When
        /// access is not granted, it sets the flag at once.
        /// </summary>
        private void OnPublishLoginComplete(FBResult result)
        {
            JSONNode json = JSONNode.Parse(result.Text);
            if (json["is_logged_in"].AsBool)
            {
                Dictionary<string, string> query = new Dictionary<string, string>();

                query["game"] = FacebookSlot.OnLoginID;
                query["fb:explicitly_shared"] = "1";

                FB.API("/me/" + FacebookSlot.nameApp + ":start_play", HttpMethod.POST, delegate (FBResult r) {
                    _isPublishLoginComplete = true;
                    Util.Log("Result: " + r.Text);
                }, query);
            }
            else
            {
                _isPublishLoginComplete = true;
            }
        }

        /// <summary>
        /// Scans the permission list for user_birthday and user_location, and records whether each
        /// one was granted.
        /// </summary>
        void OnGetPermissionsComplete(FBResult result)
        {
            if (string.IsNullOrEmpty(result.Error)) {

                JSONNode json = JSONNode.Parse(result.Text);
                bool isUserLocationPresent = false;
                bool isBDAYPresent = false;
                foreach(JSONNode permission in json["permissions"]["data"].Childs) {
                    if(Debug.isDebugBuild) Debug.Log(permission["permission"].Value);
                    if (Debug.isDebugBuild) Debug.Log(permission["status"].Value);
                    if (permission["permission"].Value == "user_birthday") {
                        isBDAYPresent =  true;
                        if (permission["status"].Value == "granted") {
                            Debug.Log("birthday permission approved");
                            _isBDayPermissionApproved = true;
                        }
                    }

                    if (permission["permission"].Value == "user_location") {
                        isUserLocationPresent =  true;
                        if (permission["status"].Value == "granted") {
                            _isLocationPermissionApproved = true;
                            Debug.Log("location permission approved");
                        }
                    }
                }
                // If neither entry appears in the list at all, all permissions are revoked and
                // OnDeauthComplete starts a fresh login. For example, a list holding only email
                // and public_profile triggers this. An entry that is listed as declined does not.
                if (!isUserLocationPresent && !isBDAYPresent) {
                    FB.API("me/permissions?method=delete", HttpMethod.DELETE, OnDeauthComplete);
                }
            }
            else
            {
                Debug.LogError(result.Error);
            }

            _isPermissionCheckDone = true;
        }

        /// <summary>
        /// Asks for the read permissions again after the revocation. OnRelog then reloads the
        /// current scene whatever the result.
        /// </summary>
        void OnDeauthComplete(FBResult result) {
            FB.LogInWithReadPermissions("email,public_profile,user_friends,user_birthday,user_location", OnRelog);
        }

        void OnRelog(FBResult result) {
            Application.LoadLevel(Application.loadedLevelName);
        }

        /// <summary>
        /// Reads first_name through the MiniJSON dictionary and every other field through
        /// SimpleJSON. Birthday is read only with permission, and the currency block fills the
        /// exchange settings.
        /// </summary>
        private void OnGetnameComplete(FBResult result)
        {
            if (Debug.isDebugBuild) Debug.Log("On get name complete" + result.Text);
            var dict = Json.Deserialize(result.Text) as IDictionary;
            if (dict != null && dict["first_name"] != null) {
                FacebookSlot.Name = dict["first_name"].ToString();
            }
            JSONNode json = JSONNode.Parse(result.Text);
            if (!string.IsNullOrEmpty((string)json["gender"])) {
                AWS.AWSSlot.Gender = (string) json["gender"];
            }
            if (_isBDayPermissionApproved) {
                Debug.Log("BDayPermissionOk");
                if (json["birthday"] != null) {
                    AWS.AWSSlot.Bday = (string) json["birthday"];
                }
            }

            if (json["name"] != null) {
                AWS.AWSSlot.Name = (string) json["name"];
            }
            if (json["currency"] != null) {
                ShowcaseManager.CurrencyOffset = json["currency"]["currency_offset"].AsInt;
                ShowcaseManager.USDExchange = (decimal)json["currency"]["usd_exchange"].AsDouble;
                ShowcaseManager.USDExchangeInv = (decimal)json["currency"]["usd_exchange_inverse"].AsDouble;
                ShowcaseManager.UserCurrency = (string)json["currency"]["user_currency"];
            }

            // The country is fetched with a second request for the location id. When there is no
            // permission or no id, or when starting that request throws, the location flag is set
            // here instead of in OnGetlocationComplete.
            if (_isLocationPermissionApproved && json["location"]["id"] != null) {
                try {
                    FB.API((string)json["location"]["id"] + "?fields=location{country}", HttpMethod.GET, OnGetlocationComplete);
                }
                catch {
                    _isGetlocationComplete = true;
                }
                
            }
            else {
                _isGetlocationComplete = true;
            }
            
            // Set last, after the location flag may already have been set above.
            _isGetnameComplete = true;
        }

        /// <summary>
        /// Stores the country, or "none" when the request failed or returned an empty country, and
        /// then always sets the flag.
        /// </summary>
        private void OnGetlocationComplete(FBResult result) {
            JSONNode json = JSONNode.Parse(result.Text);
            if(string.IsNullOrEmpty(result.Error)) {
                if (string.IsNullOrEmpty((string)json["location"]["country"])) {
                    AWS.AWSSlot.Location = "none";
                }
                else {

                    AWS.AWSSlot.Location = (string)json["location"]["country"];
                }
            }
            else {
                AWS.AWSSlot.Location = "none";
            }

            _isGetlocationComplete = true;
        }

    }
}
