/*
 * Shows the player's ID and links to the terms and privacy pages. While it is open, the options
 * object is hidden. Hide shows the options object again, plays the scale tween backwards and
 * destroys the popup when the tween finishes.
 */
using UnityEngine;

public class AboutPopup : MonoBehaviour
{
    public GameObject optionsobject;
    public UILabel Myid;

    void Start()
    {
        Myid.text = "My ID:" + UserData.Uid.ToString();
        optionsobject.SetActive(false);
    }

    public void RateUsButton()
    {
        Hide();
    }

    public void TermsOfServiceButton()
    {
        Application.OpenURL("http://slots.example/Terms.html");
    }

    public void PrivacyButton()
    {
        Application.OpenURL("http://slots.example/Privacy.html");
    }

    public void CopyToClipboardButton()
    {
    }

    public void Hide()
    {
        // Options reappear at once, before the closing tween ends.
        optionsobject.SetActive(true);
        EventDelegate del = new EventDelegate(() =>
        {
            if (GameManager.CurrentDarkBG != null) GameManager.CurrentDarkBG.SetActive(false);
            Destroy(gameObject);
        });
        gameObject.GetComponent<TweenScale>().onFinished.Add(del);
        gameObject.GetComponent<TweenScale>().PlayReverse();
    }


}
