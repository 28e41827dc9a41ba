/*
 * Holds the state of limited-time sales and of a temporary all-slots unlock in static fields, and
 * turns their end times into countdown text. OffersHandler fills the sale name and the start and
 * finish strings from a server reply. TimeLeft and AllSlotsTimeLeft compare those strings with
 * UserData.CurrentTimeStamp on every call, so callers poll them to refresh a display. UserSwitch
 * clears the sale state when the player changes and moves the last sales check far into the past.
 */
using System;
using System.Globalization;
using System.Linq;
using SimpleJSON;
using UnityEngine;
// ReSharper disable once CheckNamespace
// ReSharper disable once InconsistentNaming
public static class OffersManager
{
	// ReSharper disable once InconsistentNaming
	public static string ActiveSaleName = string.Empty;
	public static bool NewcomerActive;
    public static bool NFLActive;
    public static bool ValentineActive;
    public static bool PatrickActive;
    public static string SaleStartTime;
	public static string SaleTTE;
	public static bool ThisSessionShown;
    public static bool PiratesPromoShown;
    public static bool AllSlotsOpen;
    public static bool AllSlotsOpenEnd;
    public static string AllSlotsEnd;
    public static Time TTE;
    public static bool DoubleSaleActive;
	
	public static void UserSwitch()
	{
		UserData.SalesCheckLastTime = new DateTime(1999, 1, 1);
		NewcomerActive = false;
		ActiveSaleName = string.Empty;
		SaleTTE = string.Empty;
		SaleStartTime = string.Empty;
        ThisSessionShown = false;
	}

	/// <summary>
	/// Returns HH:MM:SS until SaleTTE, "Ended!" once it is reached (which also clears
	/// NewcomerActive), "timer error" if the string does not parse, and an empty string when there
	/// is no sale. The hour field is total hours, truncated and not capped at 24, so 26.5 hours
	/// left gives "26:30:00".
	/// </summary>
	public static string TimeLeft()
	{
		if (SaleTTE == string.Empty)
		{
			return string.Empty;
		}
		var result = SaleTTE;
		if (result == string.Empty)
		{
			return String.Empty;
		}
		TTE = new Time();
        var ci = new CultureInfo("en-US", true);
        DateTime d2;
        try
        {
            // Parsed with en-US formats. DateTime.Subtract ignores DateTimeKind, so the difference
            // is taken between the raw clock values.
            d2 = DateTime.Parse(result, ci, DateTimeStyles.AssumeLocal);
        }
        catch (Exception)
        {
            return "timer error";
        }

	    // Current time comes from UserData.CurrentTimeStamp, read as seconds since the Unix epoch.
	    DateTime currentTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		currentTime = currentTime.AddSeconds(UserData.CurrentTimeStamp);
		double hDelta = d2.Subtract(currentTime).TotalHours;
		double mDelta = d2.Subtract(currentTime).TotalMinutes;
		double sDelta = d2.Subtract(currentTime).TotalSeconds;
		TimeSpan t = TimeSpan.FromSeconds(sDelta);
		string timer = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)hDelta,
				t.Minutes,
				t.Seconds);
		// This check runs after formatting, but a negative span is never returned: it yields
		// "Ended!" instead.
		if (sDelta <= 0)
		{
			NewcomerActive = false;
			return "Ended!";
		}

		return timer;
	}

    /// <summary>
    /// When more than one whole day remains, the format switches to DD:HH:MM, so 2 days 3 hours 4
    /// minutes gives "02:03:04". With exactly one day left, the day count is not above 1, so the
    /// hours form is used: 1 day 5 hours shows as "29:00:00". When AllSlotsOpen is false, "Ended!"
    /// is returned without parsing.
    /// </summary>
    public static string AllSlotsTimeLeft()
    {
        if (AllSlotsOpen)
        {
            var ci = new CultureInfo("en-US", true);
            DateTime d2 = DateTime.Parse(AllSlotsEnd, ci, DateTimeStyles.AssumeLocal);
            DateTime currentTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            currentTime = currentTime.AddSeconds(UserData.CurrentTimeStamp);
            double hDelta = d2.Subtract(currentTime).TotalHours;
            double mDelta = d2.Subtract(currentTime).TotalMinutes;
            double sDelta = d2.Subtract(currentTime).TotalSeconds;
            TimeSpan t = TimeSpan.FromSeconds(sDelta);

            if (sDelta <= 0)
            {
                // On expiry the cached status reply and the open flag are cleared, so later calls
                // return "Ended!" straight away.
                UserData.LastUserStatus = null;
                AllSlotsOpen = false;
                return "Ended!";
            }
            if (t.Days > 1)
            {
                return (t.Days).ToString("D2") + ":" + t.Hours.ToString("D2") + ":" + t.Minutes.ToString("D2");
            }
            else
            {
                string timer = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)hDelta,
                                            t.Minutes,
                                            t.Seconds);
                return timer;
            }

        }
        return "Ended!";
    }

	/// <summary>
	/// Accepts two reply shapes: offers under data.offers, or offers directly under data, detected
	/// by a finish_at on its first child. If several offers are listed, the last key overwrites the
	/// name and times of the earlier ones. All asset bundles are unloaded first.
	/// </summary>
	public static void OffersHandler(JSONNode result)
	{
        AssetBundleManager.UnloadAllAssetBundles();
		ActiveSaleName = string.Empty;
		if (result["data"]["offers"] != null)
		{
            var listNames = result["data"]["offers"].Keys.ToList();
            foreach (string item in listNames)
            {
                string prefab = Convert.ToString(item);

				// The offer key, with OffersLoader.salePrefix in front, becomes the sale name.
				ActiveSaleName = OffersLoader.salePrefix + prefab;
				SaleTTE = (string)result["data"]["offers"][item]["finish_at"];
				SaleStartTime = (string)result["data"]["offers"][item]["start_at"];
            }
        }
		// A non-empty doublesale entry sets DoubleSaleActive. Otherwise both DoubleSaleActive and
		// NewcomerActive are cleared.
		if (result["data"]["offers"]["doublesale"].Count > 0)
		{
			DoubleSaleActive = true;
		}
		else
		{
			NewcomerActive = false;
			DoubleSaleActive = false;
		}

		if (result["data"].Count > 0 && result["data"][0]["finish_at"] != null)
		{
			var listNames = result["data"].Keys.ToList();
			foreach (string item in listNames)
			{
				string prefab = Convert.ToString(item);

				ActiveSaleName = OffersLoader.salePrefix + prefab;
				SaleTTE = (string)result["data"][item]["finish_at"];
				SaleStartTime = (string)result["data"][item]["start_at"];
			}

			if (result["data"]["doublesale"].Count > 0)
			{
				DoubleSaleActive = true;
			}
			else
			{
				NewcomerActive = false;
				DoubleSaleActive = false;
			}
		}
	}

    public static void OffersHandlerN(JSONNode result)
    {
        OffersHandler(result);
	}

}
