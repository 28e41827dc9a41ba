/*
 * Rewards invited friends. Start computes InviteBonus times friendscount. Closing adds that amount
 * to the balance and updates the lobby labels before the popup tweens out.
 */
using UnityEngine;

public class FriendInvitedPopup : MonoBehaviour
{
    public const int InviteBonus = 250;
    public UILabel WinCoins;
    public UILabel LobbyBalance;
    public int friendscount = 1;
    int totalsum;

    void Start()
    {
        // With the default of one friend this is 250 coins; three friends give 750.
        totalsum = InviteBonus*friendscount;
    }

    public void UpdateLobbyBalance()
    {
        // Each call adds the bonus again, so calling UpdateLobbyBalance twice pays twice.
        UserData.Balance += totalsum;

        if (LobbyBalance != null)
        {
            LobbyBalance.text = UserData.Balance.ToString();
        }


        Lobby lobby = GameObject.FindObjectOfType<Lobby>();
        if (lobby != null)
        {
            lobby.CoinsLabel.text = UserData.Balance.ToString();
        }
    }

    public void CloseButton()
    {
        UpdateLobbyBalance();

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
