/*
 * Static statistics state shared with the login flow. The login callbacks write the profile fields
 * Name, Location, Bday and Gender, which stay "none" until set. SetRequestParameters keeps the
 * app's launch URL and its query parameters. SendUserInfo and SendUserPaymentInfo are coroutines
 * that serialize their AWSUser body with Json.NET and post it as UTF-8 to RequestURL with the
 * shared headers. FormatBdayDate and ParseQueryString are the pure helpers used along the way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using Facebook.MiniJSON;
using SimpleJSON;
using Newtonsoft.Json;
using System.Globalization;

namespace AWS
{
    public class AWSSlot : MonoBehaviour
    {
        public static string RequestURL = "https://stats.slots.example/canvasStatistics";
        /// <summary>
        /// Sent with every statistics post.
        /// </summary>
        public static Dictionary<string, string> headers = new Dictionary<string, string>() { 
            { "Content-Type","application/x-www-form-urlencoded"},
            { "x-api-key", "YOUR_API_KEY"}
        };

        public static bool IsInited = false;

        /// <summary>
        /// Separate bodies for user data and payment data; both start as create on the user table.
        /// </summary>
        static AWSUser StatisticsTable = new AWSUser();
        static AWSUser StatisticsPaymentTable = new AWSUser();

        static string _appUrl;
        static string _appParamters = "none";
        static string _refParameter = "none";
        static bool _isRefPresent = false;
        static System.Collections.Specialized.NameValueCollection _appParamatersCollection;

        public static string Name = "none";
        public static string Location = "none";
        public static string Bday = "none";
        public static string Gender = "none";

        public static void StatisticsResultHandler(JSONNode N)
        {
          
        }

        public static void SetRequestParameters(string url)
        {
            Debug.LogError("APPURL _ JSURL:" + url);
            _appUrl = url;

            _appParamatersCollection = ParseQueryString(url);

            if (_appParamatersCollection["ref"] != null) {
                _isRefPresent = true;
            }
            int start = url.IndexOf("/?");
            if (start != -1) {
                _appParamters = url.Substring(start + 2);
            }
            else {
                _appParamters = "none";
            }
            Debug.LogError("APP PARAMETER! " + _appParamters);
            if (_appParamatersCollection["ref"] != null) {
                Debug.LogError("REF PARAMETER! " + _appParamatersCollection["ref"]);
            }
            Debug.Log("Set request params done");
        }

        public static void InitEvent(bool isNew) {
        }

        private static void DeepLinkCallback(FBResult response) {
            if (response.Text != null) {
                Debug.LogError("FB DEEP LINK: " + response.Text);
                int start = (new Uri(response.Text)).Query.IndexOf("request_ids");
                if (start != -1) {
                }
            }
        }

        #region default events

        public static void LoginEvent() {
            
        }

        public static void RegisterEvent() {
           
        }

        public static void PaymentEvent(string transactionId ,string paymentAmount, string paymentType) {
           
        }

        public static void GemIncomeEvent(int gemtotal) {
            
        }

        public static void BalancePointsIncomeEvent(int chipstotal, int pointstotal, int gemtotal) {
            
        }

        public static void LevelUpEvent(int level) {
         
        }

        #endregion

        /// <summary>
        /// Turns MM/dd/yyyy into yyyy-MM-dd with the invariant culture, so "07/04/1990" becomes
        /// "1990-07-04". Empty input returns "none". Input that does not parse, including null,
        /// fails inside the try and also returns "none".
        /// </summary>
        public static string FormatBdayDate(string inDate) {
            string outDate = "none";
             if (inDate != string.Empty) {
             try {
                outDate = DateTime.ParseExact(inDate, "MM'/'dd'/'yyyy", CultureInfo.InvariantCulture).ToString("yyyy'-'MM'-'dd");
                 }
                 catch {
                     Debug.Log("Unable to parse birth date");
                    return "none";
                }
                if (outDate == "0" || outDate == string.Empty) {
                    outDate = "none";
                }
             }
            return outDate;
        }

        #region utility

        /// <summary>
        /// Keeps only the text after the first '?' and splits it on &amp; and then on =. A part
        /// with exactly one = is stored as key and value, and any other part is stored under its
        /// first piece with an empty value. For example, "a=1&amp;b&amp;c=x=y" gives a=1, b="" and
        /// c="". A repeated key adds a further value under that key. A null input fails inside the
        /// try and returns null.
        /// </summary>
        public static System.Collections.Specialized.NameValueCollection ParseQueryString(string s) {
            System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
            try {
                //remove anything other than query string from url
                if (s.Contains("?")) {
                    s = s.Substring(s.IndexOf('?') + 1);
                }
                // split by '&' and keep the full param=value set if the param contains '='
                foreach (string vp in System.Text.RegularExpressions.Regex.Split(s, "&"))
                {
                    string[] singlePair = System.Text.RegularExpressions.Regex.Split(vp, "=");
                    if (singlePair.Length == 2) {
                        nvc.Add(singlePair[0], singlePair[1]);
                    }
                    else {
                        nvc.Add(singlePair[0], string.Empty);
                    }

                }
            }
            catch {
                return null;

            }
            return nvc;
        }

        static void AddLoginSrc() {
           
        }

        static void AddInstallSrc() {
           
        }

        #endregion

        #region WebRequests

        /// <summary>
        /// Serializes StatisticsTable as it is at call time, so fields must be filled before the
        /// coroutine starts. It yields the WWW every frame until it is done, then logs the reply or
        /// the error.
        /// </summary>
        public static IEnumerator SendUserInfo() {
            string serialized = string.Empty;
            serialized = JsonConvert.SerializeObject(StatisticsTable);
            byte[] pData = Encoding.UTF8.GetBytes(serialized.ToCharArray());
            WWW www = new WWW(RequestURL, pData, headers);
            while (!www.isDone) {
                yield return www;
            }
            if (string.IsNullOrEmpty(www.error)) {
                Debug.LogError("AWS RESP: " + www.text);
            }
            else {
                Debug.LogError("AWS Err:" + www.error);
            }
            Debug.Log("Sent");
            yield return null;
        }

        /// <summary>
        /// Yielding the WWW once makes a Unity coroutine wait until the request completes. Only a
        /// successful reply is logged.
        /// </summary>
        public static IEnumerator SendUserPaymentInfo() {
            string serialized = JsonConvert.SerializeObject(StatisticsPaymentTable);
            Debug.LogError("SERIALIZED PAYMENTS TABLE: " + serialized);
            byte[] pData = Encoding.UTF8.GetBytes(serialized.ToCharArray());
            WWW wwwPayments = new WWW(RequestURL, pData, headers);
            yield return wwwPayments;
            if (string.IsNullOrEmpty(wwwPayments.error)) {
                Debug.LogError("AWS RESP PAYMENTS: " + wwwPayments.text);
            }
            yield return null;
        }


        #endregion
    }
}
