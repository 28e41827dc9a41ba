/*
 * Shows the coins won in a bonus game and pays them out when the popup closes. Start copies the
 * won amount into CoinsWon and, when the player is logged in to Facebook, shows a share button
 * instead of OK. Hide zeroes the shared bonus total at once but adds to the balance only after the
 * closing tween finishes, using the copy taken in Start.
 */
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public class BonusGameOverPopup : PopupBase
{
	public int CoinsWon;
	public TMPro.TextMeshProUGUI CoinsWonLabel;
	public GameObject FBShare;
    public GameObject OkButton;

    public override void Start()
	{
		base.Start();
		// The copy keeps the payout after Hide clears the UserData total.
		CoinsWon = UserData.CoinsWonInBonusGame;
		CoinsWonLabel.text = UserData.CoinsWonInBonusGame.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        if(FB.IsLoggedIn){
            FBShare.SetActive(true);
            OkButton.SetActive(false);
        }
        else{
            OkButton.SetActive(true);
            FBShare.SetActive(false);
        }

    }

    public override void Update()
    {
    }
    public void ShareButton()
    {
        DebugConsole.LogError("trying to post on wall...");
        string name = FontsController.FacebookPostsNode[LocalizationSettings.GetStringLanguage()]["LevelUp"]["LinkDescr1"].ToString().Replace("<Username>", FacebookSlot.Name).Replace("\"", string.Empty);

        string description = FontsController.FacebookPostsNode[LocalizationSettings.GetStringLanguage()]["LevelUp"]["LinkDescr2"].ToString().Replace("<N>", UserData.CoinsWonInBonusGame.ToString()).Replace("\"", string.Empty);

        if (FB.IsLoggedIn)
        {
            // Asks for publish permission; the Open Graph action is posted from the callback,
            // after Hide has started.
            FB.LogInWithPublishPermissions("publish_actions", OnLoginForPublish);
        }

        Hide();
    }
    /// <summary>
    /// Posts a play action for the bonus game, marked as explicitly shared, whatever the login
    /// result was; the reply is only logged.
    /// </summary>
    private void OnLoginForPublish(FBResult result)
    {
        Dictionary<String, String> dict = new Dictionary<string, string>();
        dict["bonus_game"] = FacebookSlot.bonusGameID;

        dict["fb:explicitly_shared"] = "1";
        FB.API("/me/" + FacebookSlot.nameApp + ":play", HttpMethod.POST, delegate (FBResult r) { Util.Log("Result: " + r.Text); }, dict);
    }
    public void CloseButton()
    {
        Hide();
    }

    public void Hide()
    {
        // Cleared right away; the payout in the callback uses CoinsWon instead.
        UserData.CoinsWonInBonusGame = 0;
        EventDelegate del = new EventDelegate(() =>
        {
            if (GameManager.CurrentDarkBGCanvas != null) GameManager.CurrentDarkBGCanvas.SetActive(false);
            PopupsManager.IsPopupShown = false;
            UserData.Balance += CoinsWon;
            CoinsWon = 0;
            Destroy(gameObject);
        });
        gameObject.GetComponent<TweenScale>().onFinished.Add(del);
        gameObject.GetComponent<TweenScale>().PlayReverse();
    }

    private static FacebookDelegate _publishCallback;
}
