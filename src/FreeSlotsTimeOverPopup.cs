/*
 * Tells the player that free-slots time has ended and, once the closing tween finishes, leaves the
 * current slot for the lobby.
 */
using UnityEngine;
using TMPro;

public class FreeSlotsTimeOverPopup : PopupBase {
	public void Hide()
	{
		EventDelegate del = new EventDelegate(() =>
		{
			// Lobby navigation runs only when a dark background canvas exists; without one, the
			// popup is just destroyed.
			if (GameManager.CurrentDarkBGCanvas != null)
			{
				GameManager.CurrentDarkBGCanvas.SetActive(false);

				if (SlotGui.Instance != null) {
					SlotGui.Instance.BackToLobbyClick();
				}

				if (Lobby.Instance != null) {
					GameManager.ClearEveryReference();
					PreloaderLevelName.LevelName = "Lobby";
					Application.LoadLevel("Preloader");
				}
			}

			PopupsManager.IsPopupShown = false;
			Destroy(gameObject);
		});
		gameObject.GetComponent<TweenScale>().onFinished.Add(del);
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}
}
