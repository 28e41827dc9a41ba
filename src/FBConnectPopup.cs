/*
 * Facebook connect offer; its connect and close buttons both play the closing tween, then hide the
 * dark background and destroy the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class FBConnectPopup : PopupBase
{
	public Text Coins;

	public void FBConnectButton()
	{
		Hide();
	}

	public void CloseButton()
	{
		Hide();
	}

	public void Hide()
	{
		EventDelegate del = new EventDelegate(() =>
		{
			if (GameManager.CurrentDarkBG != null) GameManager.CurrentDarkBG.SetActive(false);
			PopupsManager.IsPopupShown = false;
			Destroy(gameObject);
		});
		gameObject.GetComponent<TweenScale>().onFinished.Add(del);
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}
}
