/*
 * Announces a newly unlocked location. On start it empties the pending unlock list. The play
 * button loads the preloader scene, aimed at the location's slot name. Both buttons close the
 * popup, and closing also marks its linked event inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewLocationPopup : PopupBase
{
	public Image Logo;
	public int LocationId;
    public PopupNewLocationEvent GameEvent;

    public override void Start()
    {
        base.Start();

        UserData.UnlockSlots.Clear();
    }

	public void PlayButton()
	{		
		// LocationId must be a valid index into SlotManager.SlotNames.
		PreloaderLevelName.LevelName = SlotManager.SlotNames[LocationId];
		Application.LoadLevel ("Preloader");
		
		Hide();
	}

	public void ContinueButton()
	{
		Hide();
	}
	
	public void Hide()
	{
        EventDelegate tempEvent = new EventDelegate(() =>
        {
            if(GameManager.CurrentDarkBGCanvas != null)
            {
                GameManager.CurrentDarkBGCanvas.SetActive(false);
            }
            PopupsManager.IsPopupShown = false;
            // GameEvent must be assigned, because it is used here without a null check.
            GameEvent.IsActive = false;
            Destroy(this.gameObject);

        });
        gameObject.GetComponent<TweenScale>().onFinished.Add(tempEvent);
        gameObject.GetComponent<TweenScale>().PlayReverse();
    }
}
