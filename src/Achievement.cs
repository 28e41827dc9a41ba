/*
 * Shows an animated popup for an unlocked achievement level with its reward. Closing it credits
 * the reward to the balance, and the object is destroyed once the closing tween ends. Show fills
 * the texts from the achievement list. Hide adds the coins by parsing the displayed reward text,
 * then plays the tween in reverse. Share may start a publish login whose callback posts the
 * achievement.
 */
using System;
using System.Linq;
using Facebook;
using UnityEngine;
using Screen = UnityEngine.Screen;

public class Achievement : PopupBase
{
    public TMPro.TextMeshProUGUI AchievementName;
    public TMPro.TextMeshProUGUI Message;
    public TMPro.TextMeshProUGUI Coins;
    public GameObject FBShare, OkButton;
    public GameObject[] Stars;
    private int _level;
    private bool _hiding;
    public GameEvent GameEvent;

    /// <summary>
    /// FB.IsLoggedIn decides which one of the share button and the OK button is visible.
    /// </summary>
    public override void Start()
    {
        base.Start();
        if (FB.IsLoggedIn)
        {
            FBShare.SetActive(true);
            OkButton.SetActive(false);
        }
        else
        {
            OkButton.SetActive(true);
            FBShare.SetActive(false);
        }
    }


    /// <summary>
    /// The level is 1-based: level 2 reads index 1 of Values and Coins. It is kept in _level for
    /// the star display.
    /// </summary>
    public void Show(AchievementDescription achievementDescription, int level, GameEvent gameEvent)
    {
        this.GameEvent = gameEvent;
        AchievementName.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        AchievementName.text = achievementDescription.AchievementName;
        Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        string value = string.Empty;

        foreach (AchievementDescription descr in AchievementsManager.AchievementsList.Where(a => a.AchievementType == achievementDescription.AchievementType))
            value = descr.Values[level-1].ToString(UserData.LocalizationType,
                                                       LocalizationSettings.CurrentLanguage.CultureInfo);

        // Every "*" in the message is replaced by the localized threshold value.
        Message.text = achievementDescription.Message.Replace("*", value);
        Coins.text = achievementDescription.Coins[level-1].ToString(UserData.LocalizationType,
                                                                LocalizationSettings.CurrentLanguage.CultureInfo);
        _level = level;

        gameObject.GetComponent<TweenScale>().PlayForward();
    }

    public void Hide()
    {
        // Guards against a second click during the closing tween, which would credit the coins
        // twice.
        if (_hiding)
            return;
        _hiding = true;

        EventDelegate timerCallback = new EventDelegate(() =>
        {
            if (GameManager.CurrentDarkBGCanvas != null)
            {
                GameManager.CurrentDarkBGCanvas.SetActive(false);
            }

            GameEvent.IsActive = false;
            PopupsManager.IsPopupShown = false;
            Destroy(gameObject);
        });
        // Strips non-breaking spaces, dots and commas so a grouped figure such as "1.000" or
        // "1,000" parses as 1000; the figure is credited before the tween starts.
        UserData.Balance += int.Parse(Coins.text.Replace("\u00A0", string.Empty).Replace(".", string.Empty).Replace(",",string.Empty), LocalizationSettings.CurrentLanguage.CultureInfo);
        // Cleanup runs only after the reverse scale tween finishes: it hides the dark background,
        // ends the game event, clears the popup flag and destroys the popup.
        gameObject.GetComponent<TweenScale>().onFinished.Add(timerCallback);
        gameObject.GetComponent<TweenScale>().PlayReverse();
    }

    public void Share()
    {
        DebugConsole.LogError("trying to post on wall...");
        string firstMessage =
            FontsController.FacebookPostsNode[LocalizationSettings.GetStringLanguage()]["LevelUp"]["LinkDescr1"]
                .ToString()
                .Replace("<Username>", FacebookSlot.Name).Replace("\"", string.Empty);

        string secondMessage =
            FontsController.FacebookPostsNode[LocalizationSettings.GetStringLanguage()]["LevelUp"]["LinkDescr2"]
                .ToString()
                .Replace("<N>", Coins.text).Replace("\"", string.Empty);

        if (FB.IsLoggedIn)
            FB.LogInWithPublishPermissions("publish_actions", OnLoginForPublish);

        Hide();
    }

    private void OnLoginForPublish(FBResult result)
    {
        var achievementData = new System.Collections.Generic.Dictionary<string, string>();

        achievementData["achievement"] = FacebookSlot.achieveID;
        achievementData["fb:explicitly_shared"] = "1";
        string get = string.Empty;

        get = ":get";
        FB.API("/me/" + FacebookSlot.nameApp + get, HttpMethod.POST,
               delegate(FBResult r)
               {
                   Util.Log("Result: " + r.Text);
               }, achievementData);
    }

    /// <summary>
    /// Turns on the first _level stars. Stars beyond that are left as they are, not switched off.
    /// </summary>
    public void TweenScaleEnd()
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            if (i < _level)
            {
                Stars[i].SetActive(true);
            }
        }
    }
}
