/*
 * Celebrates a level-up. Start reports the event; shows the new max bet, the coin reward and the
 * booster gains; adds the reward to the balance; and picks the Facebook share or OK button.
 * Booster gains are the current counts minus the counts SpinResult saved before the spin. Sharing
 * asks for publish permission and posts a receive action for the level from the callback.
 * TweenScaleEnd switches rays and lights on, and hiding switches them off.
 */
using System.Collections.Generic;
using Facebook;
using TMPro;

using UnityEngine;
using UnityEngine.UI;


public class LevelUpPopup : PopupBase
{
	public TextMeshProUGUI Level;
	public GameObject Rays;
	public GameObject Lights;
	public TextMeshProUGUI BetAmount;
	public TextMeshProUGUI CoinRewardAmount;
	public Button FBShare;
    public Button OkButton;
    public TextMeshProUGUI X2Count;
	public TextMeshProUGUI X3Count;
	public TextMeshProUGUI X4Count;
	public TextMeshProUGUI X5Count;

	public override void Start()
	{
		base.Start();
		AWS.AWSSlot.LevelUpEvent(UserData.Level);
		// Max bet uses default formatting, while the reward uses the player's localization format
		// and culture.
		BetAmount.text = UserData.Maxbet.ToString();
		CoinRewardAmount.text = UserData.LvlUpCoins.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);

		// For example, 7 X2 boosters now against 4 saved before shows "3".
		X2Count.text = (UserData.BoosterX2 - SpinResult.OldX2Boosters).ToString();
		X3Count.text = (UserData.BoosterX3 - SpinResult.OldX3Boosters).ToString();
		X4Count.text = (UserData.BoosterX4 - SpinResult.OldX4Boosters).ToString();
		X5Count.text = (UserData.BoosterX5 - SpinResult.OldX5Boosters).ToString();
		// The reward is added when the popup opens, so it is paid however the popup is dismissed.
		UserData.Balance += UserData.LvlUpCoins;
		Level.text = UserData.Level.ToString();
        if (FB.IsLoggedIn)
        {
            FBShare.gameObject.SetActive(true);
            OkButton.gameObject.SetActive(false);
        }
        else{
            OkButton.gameObject.SetActive(true);
            FBShare.gameObject.SetActive(false);
        }
	}

    public void ShareButton()
    {
        DebugConsole.LogError("trying to post on wall...");

        string name = FontsController.FacebookPostsNode[LocalizationSettings.GetStringLanguage()]["LevelUp"]["LinkName1"].ToString().Replace("<Username>", FacebookSlot.Name).Replace("\"", string.Empty);

        string image = FontsController.FacebookPostsNode[LocalizationSettings.GetStringLanguage()]["LevelUp"]["LinkName2"];

        string description = FontsController.FacebookPostsNode[LocalizationSettings.GetStringLanguage()]["LevelUp"]["LinkDescr1"].ToString().Replace("<Username>", FacebookSlot.Name).Replace("\"", string.Empty);

        string caption = FontsController.FacebookPostsNode[LocalizationSettings.GetStringLanguage()]["LevelUp"]["LinkDescr2"].ToString().Replace("<N>", CoinRewardAmount.text).Replace("\"", string.Empty);

        if (FB.IsLoggedIn)
        {
            FB.LogInWithPublishPermissions("publish_actions", OnLoginForPublish);
        }

        Hide();
    }
    /// <summary>
    /// Posts whatever the login result was; the reply is only logged.
    /// </summary>
    private void OnLoginForPublish(FBResult result)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["level"] = FacebookSlot.levelUpID;

        dict["fb:explicitly_shared"] = "1";
        FB.API("/me/" + FacebookSlot.nameApp + ":receive", HttpMethod.POST, delegate (FBResult r) { Util.Log("Result: " + r.Text); }, dict);
    }

    public void CloseButton()
    {
        Hide();
    }

    public void Hide()
    {
        // Effects are switched off before the closing tween plays.
        HideAnimations();
        EventDelegate del = new EventDelegate(() =>
        {
            if (GameManager.CurrentDarkBGCanvas != null) GameManager.CurrentDarkBGCanvas.SetActive(false);
            PopupsManager.IsPopupShown = false;
            Destroy(gameObject);
        });
        gameObject.GetComponent<TweenScale>().onFinished.Add(del);
        gameObject.GetComponent<TweenScale>().PlayReverse();
    }

    public void TweenScaleEnd()
    {
        // Switches the ray and light effects on; HideAnimations turns them off again.
        Rays.SetActive(true);
        Lights.SetActive(true);
    }

    public void HideAnimations()
    {
        Rays.SetActive(false);
        Lights.SetActive(false);
    }

    private static FacebookDelegate _publishCallback;
}
