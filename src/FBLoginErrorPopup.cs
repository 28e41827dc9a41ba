/*
 * Error popup offering Guest or Game Center login, or a retry of the social login. Update keeps
 * the two alternative buttons disabled until the address field holds a valid email. Pressing
 * either one replaces the login page's event queue with that login followed by the post-login
 * step. When the login event finishes, SendMail posts the address to the "user/feedback" request.
 */
using Common.Utils;
using UnityEngine.UI;

public class FBLoginErrorPopup : PopupBase
{
    public InputField AddressField;
    public Button Guest;
    public Button GameCenter;

    public void GuestButton()
    {
        PopupsManager.IsPopupShown = false;
        // The queue is emptied and the running event interrupted before the new pair is added, so
        // the queue then holds only the chosen login and the post-login step.
        LoginPage.Instance.LocalEventsQueue.Events.Clear();
        LoginPage.Instance.LocalEventsQueue.CurrentEvent.InterruptEvent();
        var guestEvent = new LoginPageSpace.GuestLoginEvent();
        guestEvent.Finish += SendMail;
        LoginPage.Instance.LocalEventsQueue.AddEvent(guestEvent);
        LoginPage.Instance.LocalEventsQueue.AddEvent(new LoginPageSpace.OnPostLoginEven());
    }

    public void GameCenterButton()
    {
        PopupsManager.IsPopupShown = false;
        LoginPage.Instance.LocalEventsQueue.Events.Clear();
        LoginPage.Instance.LocalEventsQueue.CurrentEvent.InterruptEvent();
        var gameCenterEvent = new LoginPageSpace.GameCenterLoginEvent();
        gameCenterEvent.Finish += SendMail;
        LoginPage.Instance.LocalEventsQueue.AddEvent(gameCenterEvent);
        LoginPage.Instance.LocalEventsQueue.AddEvent(new LoginPageSpace.OnPostLoginEven());
    }

    public void RetryFBButton()
    {
        // Switches back to social login, clears the last status and saves. It then reloads through
        // the "PreloaderPage" scene, which is told to go to the login page.
        UserData.LoginType = (int)LoginVariants.Social;
        UserData.LastUserStatus = null;
        UserData.SaveUserData(UserData.Uid, string.Empty);     
        PreloaderLevelName.LevelName = UserData.LoginPageName;
        UnityEngine.Application.LoadLevel("PreloaderPage");
    }

    public override void Start()
    {
        Guest.interactable = false;
        GameCenter.interactable = false;
    }

    public override void Update()
    {
        if (AddressField.text.Length > 0)
        {
            if (RegexUtilities.IsValidEmail(AddressField.text))
            {
                Guest.interactable = true;
                GameCenter.interactable = true;
            }
            else
            {
                Guest.interactable = false;
                GameCenter.interactable = false;
            }

        }
        else
        {
            Guest.interactable = false;
            GameCenter.interactable = false;
        }
    }

    public void SendMail()
    {
        // The email field carries the typed address plus the user id and a "place:loginpage" tag
        // after a newline.
        var request = new NetworkRequestEvent(true, "user/feedback",
                new[]
                {"text=" + UserData.GetUserHash(string.Empty, false),
                "email=" + AddressField.text + "\nid:" + UserData.Uid+ ";place:loginpage;"});
        NetworkRequests.GlobalNetQueue.AddEvent(request);
    }
}
