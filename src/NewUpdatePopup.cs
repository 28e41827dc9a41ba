/*
 * Prompts for an app update. The update button opens the store page. Hide either plays the closing
 * tween and then destroys the popup, or, when no TweenScale is attached, opens the store page and
 * quits the application.
 */
using UnityEngine;

public class NewUpdatePopup : PopupBase
{
    public void UpdateButton()
    {
        Debug.LogError("Update button clicked");
        Application.OpenURL("https://store.example/app/slots-update");
    }
	
	public void Hide()
	{
        EventDelegate tempEvent = new EventDelegate(() => {
            if (GameManager.CurrentDarkBG != null)
            {
                GameManager.CurrentDarkBG.SetActive(false);
            }
            PopupsManager.IsPopupShown = false;
            Destroy(this.gameObject);
        });
        // Without a TweenScale there is no closing animation to hook into, so on this path the
        // popup is never torn down and the app exits instead.
        if (GetComponent<TweenScale>() != null)
        {
            GetComponent<TweenScale>().onFinished.Add(tempEvent);
            GetComponent<TweenScale>().PlayReverse();
        }
        else
        {
            Application.OpenURL("https://store.example/app/slots-update");
            Application.Quit();
        }

    }
}
