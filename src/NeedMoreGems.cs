/*
 * Shows a popup that raises the show event on start. Its buy button closes the popup and then
 * opens the gems page of the shop.
 */
using UnityEngine;

public class NeedMoreGems : PopupBase
{
    public override void Start()
    {
        base.Start();

        OnShowPopup();
    }

    public void BuyButton()
    {
        // This is subscribed before Hide runs, so the shop opens from OnHidePopup inside the tween
        // callback. By then the shown flag is already false, and the popup has not yet been
        // destroyed.
        HidePopup += () => {
            PopupsManager.ShowShopPopup(ShopPage.Gems);
        };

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
            OnHidePopup();
            Destroy(this.gameObject);
        });
        gameObject.GetComponent<TweenScale>().onFinished.Add(tempEvent);
        gameObject.GetComponent<TweenScale>().PlayReverse();
    }
}
