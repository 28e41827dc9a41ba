/*
 * Shows current and new account stats in six text fields, but only the back button does anything.
 * It closes the popup through Hide, which plays the scale tween in reverse and, when the tween
 * ends, turns off the dark background, clears the shown flag and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class MergeFBAndGuestAccountPopup : PopupBase
{
    public Text CurrentLevel;
    public Text CurrentCoins;
    public Text CurrentBoosters;
    public Text NewLevel;
    public Text NewCoins;
    public Text NewBoosters;

    public void CurrentChooseButton()
    {
    }

    public void NewChooseButton()
    {
    }

    public void BackButton()
    {
        Hide();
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
        // The callback is added before the reverse tween starts, so teardown runs only after the
        // closing animation has finished.
        gameObject.GetComponent<TweenScale>().onFinished.Add(tempEvent);
        gameObject.GetComponent<TweenScale>().PlayReverse();
    }
}
