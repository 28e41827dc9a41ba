/*
 * Rate-the-app prompt. Both buttons mark UserData.AppRated and close the popup, and the rate
 * button also opens the native rating dialog, whose answer is only logged. Hide saves user data
 * straight away, then plays the scale tween in reverse. After the tween it turns off the dark
 * backdrop, clears the game event and the global popup flag, and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class RateUsPopup : PopupBase {
	
	public Text Coins;
	public PopupRateUsEvent GameEvent;
	
	public void RateUsButton() {
		MobileNativeRateUs rate = new MobileNativeRateUs ("Rate us", "Rate our app!");
		rate.SetAppleId("YOUR_APPLE_APP_ID");
		rate.SetAndroidAppUrl("market://details?id=YOUR_ANDROID_PACKAGE_NAME");
		
		rate.OnComplete += OnRatePopUpClose;
		
		rate.Start();
		
		// Set as soon as the dialog starts, whatever the player then chooses.
		UserData.AppRated = true;
		
		Hide();
	}

	void OnRatePopUpClose (MNDialogResult result) {
		
		switch (result) {
		case MNDialogResult.RATED:
			Debug.Log("Rate Option pickied");
			break;
		case MNDialogResult.REMIND:
			Debug.Log("Remind Option pickied");
			break;
		case MNDialogResult.DECLINED:
			Debug.Log("Declined Option pickied");
			break;
		}
	}
	
	public void LaterButton() {
		UserData.AppRated = true;
		Hide ();
	}
	
	public void Hide() {
		EventDelegate continueEvent = new EventDelegate(()=>{
			if (GameManager.CurrentDarkBGCanvas != null) {
				GameManager.CurrentDarkBGCanvas.SetActive(false);	
			}
			if (GameEvent != null) {
				GameEvent.IsActive = false;
			}
			PopupsManager.IsPopupShown = false;
			Destroy(gameObject);
		});
		gameObject.GetComponent<TweenScale>().onFinished.Add(continueEvent);
		gameObject.GetComponent<TweenScale>().PlayReverse();
		
		// Runs at call time, before the closing tween has finished.
		UserData.SaveUserData(UserData.Uid, string.Empty);
	}
}
