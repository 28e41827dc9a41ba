/*
 * Offers three ways out when coins run short: ask friends through a Facebook app request, lower
 * the bet and line count until the total bet fits the balance, or open the coins shop. A user who
 * is not logged in and whose login type is not Facebook is switched to Facebook login and sent to
 * the login scene instead of sending the request.
 */
using UnityEngine;

public class NoEnoughCoinsPopups : PopupBase
{
	public GameObject AskFriends;

	public override void Start()
	{
		base.Start();
	}

	public void AskHelpForFriendsButton()
	{
        // A user who is not logged in but whose login type is already Facebook skips this reset
        // and goes on to the app request.
        if (!FB.IsLoggedIn)
        {
            UserData.IsSetLocaleFirstRun = false;
            UserData.LoginNotNeeded = false;
            UserData.LoadedSlots.Clear();

            if (UserData.LoginType != UserData.LoginTypes.Facebook)
            {
                if (UserData.LoginType == UserData.LoginTypes.Guest)
                {
                    // Only a guest account sets CloneGuest; other non-Facebook login types switch
                    // without it.
                    FacebookSlot.CloneGuest = true;
                }
                UserData.LoginType = UserData.LoginTypes.Facebook;
                UserData.LastUserStatus = null;
                UserData.SaveUserData(UserData.Uid, string.Empty);
                PreloaderLevelName.LevelName = UserData.LoginPageName;
                Application.LoadLevel("PreloaderPage");
                return;
            }
        }

        FB.AppRequest("Help me earn some coins!", null, null, null, null, string.Empty, string.Empty, logCallback);
		Hide();
	}

    void logCallback(FBResult result)
    {
        DebugConsole.Log(result.Text);
    }

	public void LowerBetButton()
	{
        DebugConsole.LogError("Lower bet");
		// Starts from the maximum bet and maximum lines, and reduces them only if the balance
		// cannot cover Bet*Maxlines.
		UserData.Bet = UserData.Maxbet;
		UserData.Lines = UserData.Maxlines;

		if(UserData.Balance < UserData.Bet*UserData.Maxlines)
		{
			// Lowers the bet by one unit at a time, not by stepping through BetList, until it fits
			// or reaches BetList[0]. Example: balance 50, 10 lines and a maximum bet of 10 stops
			// at bet 5, since 5*10 = 50 is no longer below the balance.
			while(UserData.Balance < UserData.Bet*UserData.Lines && UserData.Bet > SlotBase.BetList[0] )
			{
				UserData.Bet--;
			}
			
			if(UserData.Bet == SlotBase.BetList[0] && UserData.Balance < UserData.Bet*UserData.Lines)
			{
				// Lines are cut, one at a time, only when even the lowest bet is still too high,
				// and this stops once Bet*Lines fits the balance.
				while(UserData.Balance < UserData.Bet * UserData.Lines)
				{
					UserData.Lines--;
				}
			}
			
			// Lines is raised back to at least 1, so the total bet can exceed the balance when
			// even a single line is unaffordable.
			if(UserData.Lines == 0)
			{
				UserData.Lines++;
			}
			
		}
		
		UserData.TotalBet = UserData.Lines * UserData.Bet;

		Hide();
	}

	public void BuyButton()
	{
		// Unlike Hide, this skips the tween and does not turn off the dark background canvas
		// before opening the shop.
		PopupsManager.IsPopupShown = false;

		Destroy (gameObject);

		PopupsManager.ShowShopPopup (ShopPage.Coins);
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
            Destroy(this.gameObject);
        });
        gameObject.GetComponent<TweenScale>().onFinished.Add(tempEvent);
        gameObject.GetComponent<TweenScale>().PlayReverse();
	}
}
