/*
 * Offers a reload after the connection drops. The reload button does nothing until InternetChecker
 * reports a connection. It then passes isReloadNeeded to NetworkRequests.NetworkErrorHandling and
 * closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoInternetConnectionPopup : PopupBase
{
	public bool isReloadNeeded = false;

	public void ReloadButton()
	{
		if(InternetChecker.InternetAvaliable)
		{
			NetworkRequests.NetworkErrorHandling(true, isReloadNeeded); 
			Hide();
		}
	}

	public void Hide()
	{
		EventDelegate tempEvent = new EventDelegate(() =>
		{
			if(GameManager.CurrentDarkBGCanvas != null)
			{
				GameManager.CurrentDarkBGCanvas.SetActive(false);
			}
            // The flag is cleared only after the closing tween, so it stays set while the popup is
            // still animating out.
            Service.IsInternetConnectionPopupPresent = false;
			PopupsManager.IsPopupShown = false;
			Destroy(this.gameObject);
		});
		gameObject.GetComponent<TweenScale>().onFinished.Add(tempEvent);
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}
}
