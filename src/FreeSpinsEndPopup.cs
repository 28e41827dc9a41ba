/*
 * Closes a free-spins round: the scale tween plays backwards, then the dark canvas is hidden and
 * free spins are turned off.
 */
using TMPro;
using UnityEngine;

public class FreeSpinsEndPopup : PopupBase
{
	public TextMeshProUGUI WinCoins;

	public void CloseButton()
	{
		Hide();
	}

	public void Hide()
	{
		EventDelegate del = new EventDelegate(() =>
		{
			if (GameManager.CurrentDarkBGCanvas != null) GameManager.CurrentDarkBGCanvas.SetActive(false);
			PopupsManager.IsPopupShown = false;
			UserData.FreeSpinsActive = false;
			Destroy(gameObject);
		});
		gameObject.GetComponent<TweenScale>().onFinished.Add(del);
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}
}
