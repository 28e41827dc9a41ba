/*
 * Invite popup that opens the SMS app or a prefilled e-mail draft and then closes; the Facebook
 * button only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendsPopup : PopupBase
{
    public void CloseButton()
    {
        Hide();
    }

    public void SMSButton()
    {
        Application.OpenURL("sms:000");
        Hide();
    }

    public void EMailButton()
    {
        string email = string.Empty;
        string subject = MyEscapeURL("Check out this game!");
        string body = MyEscapeURL("Hey buddy!\r\nCheck out this new game, it's amazing!");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        Hide();
    }

    public void FacebookButton()
    {
        Hide();
    }

    string MyEscapeURL(string url)
    {
        // EscapeURL encodes spaces as '+', which mailto links do not read as spaces, so they
        // become %20: "Check out" turns into "Check%20out". A literal '+' was already encoded as
        // %2B, so it is not affected.
        return WWW.EscapeURL(url).Replace("+", "%20");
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
