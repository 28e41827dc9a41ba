// Stand-in for the MAT (Mobile App Tracking) attribution SDK, MATSDK.MATBinding: settings are kept, and what would be sent (init, deferred deeplink check, events, sessions) is printed as "[mat] ...".
using System;

namespace MATSDK
{
	public static class MATBinding
	{
		public static string AdvertiserId;

		public static string ConversionKey;

		public static string PackageName;

		public static string UserId;

		public static string UserName;

		public static string FacebookUserId;

		public static bool FacebookEventLogging;

		public static bool LimitEventAndDataUsage;

		public static bool AutomateIap;

		public static bool DebugMode;

		public static bool PayingUser;

		public static void Init(string advertiserId, string conversionKey)
		{
			AdvertiserId = advertiserId;
			ConversionKey = conversionKey;
			Console.WriteLine("[mat] init advertiser=" + advertiserId);
		}

		public static void SetPackageName(string packageName)
		{
			PackageName = packageName;
		}

		public static void SetFacebookEventLogging(bool enable, bool limit)
		{
			FacebookEventLogging = enable;
			LimitEventAndDataUsage = limit;
		}

		public static void CheckForDeferredDeeplink()
		{
			Console.WriteLine("[mat] check deferred deeplink: none");
		}

		/// <summary>
		/// Only the flag is stored. The real SDK then measures in-app purchase events by itself,
		/// but no purchase is ever reported here.
		/// </summary>
		public static void AutomateIapEventMeasurement(bool automate)
		{
			AutomateIap = automate;
		}

		public static void SetDebugMode(bool debug)
		{
			DebugMode = debug;
		}

		public static void SetFacebookUserId(string facebookUserId)
		{
			FacebookUserId = facebookUserId;
		}

		public static void SetUserId(string userId)
		{
			UserId = userId;
		}

		public static void SetUserName(string userName)
		{
			UserName = userName;
		}

		public static void SetPayingUser(bool payingUser)
		{
			PayingUser = payingUser;
		}

		public static void MeasureEvent(string eventName)
		{
			Console.WriteLine("[mat] event " + eventName + " user=" + UserId);
		}

		public static void MeasureSession()
		{
			Console.WriteLine("[mat] session user=" + UserId + " paying=" + (PayingUser ? "yes" : "no"));
		}
	}
}
