/*
 * Announces free access to all slots with a countdown that Update reloads from OffersManager every
 * frame; Play just closes the popup.
 */
using UnityEngine;
using TMPro;


public class FreeSlotsPopup : PopupBase
{
	public TextMeshProUGUI Timer;

	public void PlayButton()
	{
		Hide();
	}

	public override void Update()
	{
		Timer.text = OffersManager.AllSlotsTimeLeft();
	}

	public void Hide()
	{
		EventDelegate del = new EventDelegate(() =>
		{
			if (GameManager.CurrentDarkBGCanvas != null) GameManager.CurrentDarkBGCanvas.SetActive(false);
			PopupsManager.IsPopupShown = false;
			Destroy(gameObject);
		});
		gameObject.GetComponent<TweenScale>().onFinished.Add(del);
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}
}
