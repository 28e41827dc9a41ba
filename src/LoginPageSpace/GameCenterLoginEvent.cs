/*
 * Logs the player in to the game server using a Game Center identity. The coroutine waits for Game
 * Center authentication, hashes the player id into a udid, and builds a URL-encoded query with the
 * locale, build version and optional device token. It encrypts the query and posts it to
 * api/login/init. A successful decrypted reply is raised through ResponceReseived to the timer,
 * the statistics handler and ResultHandler. Otherwise it shows the error popup and reloads the
 * login page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SimpleJSON;
using LoginPageSpace;


namespace LoginPageSpace
{
    class GameCenterLoginEvent : NetworkEvent
    {
        bool _isInitComplete = false;
        bool _isLoginComplete = false;
        bool _isGetnameComplete = false;

        string _hash = null;
        string _accountType = null;
        string _locale = null;
        string _version = null;

        public GameCenterLoginEvent() : base()
        {
        }

        public override IEnumerable NextFrame()
        {
            // 0 marks the Game Center path, and it is saved before authentication starts.
            UserData.LoginType = UserData.LoginTypes.GC;
            UserData.SaveUserData(UserData.Uid);

            ISN_Result res = new ISN_Result (true);
            if (GameCenterManager.IsPlayerAuthenticated)
            {
                _isInitComplete = true;
            }
            else
            {
                // The handler is attached before Init so that the finish callback cannot be
                // missed. It sets the flag for any result, so the flow goes on after a failed
                // authentication too.
                Action<ISN_Result> onAuthFinished = null;
                onAuthFinished = (ISN_Result result) =>
                {
                    _isInitComplete = true;
                    GameCenterManager.OnAuthFinished -= onAuthFinished;
                };
                GameCenterManager.OnAuthFinished += onAuthFinished;
                GameCenterManager.Init();
            }

            while (!_isInitComplete)
            {
                yield return null;
            }

            // The player id is sent only as this hash, under the udid field.
            _hash = UserData.GetUserHash(GameCenterManager.Player.Id, false);

            _accountType = "ios";
            _locale = LocalizationSettings.GetStringLanguage();
            _version = UserData.BuildVersion;

            // Values are escaped one by one, as in the Facebook query, but there is no external
            // token here.
            string message = "udid=" + WWW.EscapeURL(_hash) + "&acc_type=" + WWW.EscapeURL(_accountType)
                + "&locale=" + WWW.EscapeURL(_locale) + "&ver=" + WWW.EscapeURL(_version);

            if (GetDevicePushTokenEvent.Token != string.Empty)
            {
                message = message + "&device_token=" + WWW.EscapeURL(GetDevicePushTokenEvent.Token);
            }
            string encodedMessage = "data=" + WWW.EscapeURL(AES.Encrypt(message));
            byte[] postData = System.Text.Encoding.ASCII.GetBytes(encodedMessage.ToCharArray());

            WWW www = new WWW(UserData.ServerIP + "api/login/init", postData, UserData.Headers);

            while (!www.isDone)
            {
                yield return null;
            }

            if (string.IsNullOrEmpty(www.error))
            {
                JSONNode json = JSON.Parse(AES.Decrypt(www.text));
                if (json["success"].AsBool == true)
                {
                    // Same handler order as the Facebook path: server time, statistics, then the
                    // session handler.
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
            www.Dispose();
            OnFinish();
        }

        /// <summary>
        /// Stores the uid, the nonce when its text form is longer than 6 characters, the login type
        /// without duplicates, the profile parts and is_new, and then saves under the new uid.
        /// </summary>
        void ResultHandler(JSONNode json)
        {
            UserData.Uid = json["data"]["id"].AsInt;

            if (json["nonce"].ToString().Length > 6)
            {
                UserData.Nonce = (string)(json["nonce"]);
            }

            if (!UserData.RegisteredLoginTypes.Contains(UserData.LoginType))
            {
                UserData.RegisteredLoginTypes.Add(UserData.LoginType);
            }

            UserStatus.ParseTemp(json);

            OffersManager.OffersHandlerN(json);
            AchievementsManager.AchievementsHandler(json["data"]["achievments"]);
			ShowcaseManager.LoginShowcaseHandler(json["data"]["showcase"]);
            if (json["data"]["is_new"] != null)
            {
                UserData.IsNew = json["data"]["is_new"].AsBool;
            }
            UserData.SaveUserData(UserData.Uid);

        }

        /// <summary>
        /// Resets LoginType to -1 without calling SaveUserData, so the stored value stays 0 until
        /// something else saves.
        /// </summary>
        void ReloadLoginPage()
        {
            IOSNativePopUpManager.showMessage("Error", "Cannot login, try again later or choose different login type");
            UserData.LoginType = UserData.LoginTypes.None;
            PreloaderLevelName.LevelName = UserData.LoginPageName;
            Application.LoadLevel(UserData.LoginPageName);

        }

        void LoadPreloader()
        {
            if (LoginPage.Instance.IsTestObject) return;
            PreloaderLevelName.LevelName = "Lobby";
            Application.LoadLevel("PreloaderPage");
        }

    }
}
