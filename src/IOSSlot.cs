/*
 * Exposes a static rate-us popup call: it marks the app as rated, opens the native rating dialog
 * and saves user data.
 */
using UnityEngine;

public static class IOSSlot
{
    public static void RateUsPopup()
    {
        UserData.AppRated = true;
        MobileNativeRateUs rateUs = new MobileNativeRateUs("Rate us", "Rate our app!");
        rateUs.SetAppleId("YOUR_APPLE_APP_ID");
        rateUs.SetAndroidAppUrl("market://details?id=YOUR_ANDROID_PACKAGE_ID");
        rateUs.Start();
        UserData.SaveUserData(UserData.Uid, string.Empty);
    }
}
