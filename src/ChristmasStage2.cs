/*
 * Runs the second stage, in which the server result arrives first and then one of five socks is
 * picked, fades out and reveals its prize. The chosen win and four "other" values from the reply
 * are kept in fields. HideSock starts the fade, whose finish event drives ShowWinLabel, and timers
 * then run HideOtherSocks, ShowOtherLabels, HideWinLabel and Next. Next goes to stage 3 if the win
 * beats the total bet and back to the slot otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using TMPro;

public class ChristmasStage2 : MonoBehaviour
{

    public GameObject[] Socks;
    public ChristmasStage2Object[] Objects;
    public TextMeshProUGUI[] WinLabels;
    public GameObject TotalWin;
    public TextMeshProUGUI WinLabel;

    /// <summary>
    /// The sock chosen by the player; ShowWinLabel and HideOtherSocks use it to tell that sock from
    /// the rest.
    /// </summary>
    private int _selectIndex;
    private int _winValue;
    /// <summary>
    /// Four prizes from the reply, already multiplied by the bet, shown greyed under the socks that
    /// were not chosen.
    /// </summary>
    private int[] _otherValues;

    private HashSet<int> _numbers = new HashSet<int>() { 0, 1, 2, 3, 4 };

    private ComicsEventsQueue _framesQueue;

    public AudioClip BG;
    public AudioClip Lose;
    public AudioClip Win;

    // Use this for initialization
    void Start()
    {
        // Shows the coins carried over from stage 1 until this stage's win is added.
        WinLabel.text = UserData.CoinsWonInBonusGame.ToString("N0",
                          LocalizationSettings.CurrentLanguage.CultureInfo);

        GetComponent<AudioSource>().clip = BG;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();

        _winValue = 0;
        _otherValues = new int[4];

       
        // Socks start blocked (their objects set CanSelect false) until this reply arrives and
        // ResultHandler unblocks them.
        var requestEvent = new NetworkRequestEvent(true, "bonus/index");
        requestEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(requestEvent);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Called by a sock's press handler with its index 0..4. The win or lose sound depends on
    /// _winValue, which ResultHandler has already set.
    /// </summary>
    public void HideSock(int number)
    {
        float fadeTime = 1;

        _selectIndex = number;

        _numbers.Remove(number);

        BlockSocks();

        TweenAlpha.Begin(Socks[number], fadeTime, 0);

        // When this sock's fade finishes, ShowWinLabel runs.
        Socks[_selectIndex].gameObject.GetComponent<UITweener>().onFinished.Add(new EventDelegate(ShowWinLabel));


        if (_winValue > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(Win);
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(Lose);
        }


     
    }

    private void ShowWinLabel()
    {

        WinLabels[_selectIndex].text = _winValue.ToString("N0",
                                        LocalizationSettings.CurrentLanguage.CultureInfo);

        // Any win not above the bet, including 0, is shown as "Collect" text; for example, with a
        // bet of 10 a win of 10 shows "Collect".
        if (_winValue <= UserData.TotalBet)
        {
            WinLabels[_selectIndex].font = FontsController.Instance.Fonts[FontsController.FontNumber];
            WinLabels[_selectIndex].text =
             (string) BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()][
                 "Collect"];
        }

        WinLabels[_selectIndex].gameObject.SetActive(true);

        var t = Timer.CreateTimer();
        t.AddAction(() =>
        {

            var t1 = Timer.CreateTimer();
            t1.AddAction( HideOtherSocks, 1);
            t1.StartTimer();

            TotalWin.SetActive(true);
            // The total includes the win only when the win is large enough to lead into stage 3.
            if (_winValue > UserData.TotalBet)
            {
                WinLabel.text = (UserData.CoinsWonInBonusGame+ _winValue).ToString("N0",
                    LocalizationSettings.CurrentLanguage.CultureInfo);
            }
            else
            {
                WinLabel.text = UserData.CoinsWonInBonusGame.ToString("N0",
                     LocalizationSettings.CurrentLanguage.CultureInfo); 
            }
            
        },
        0.5f);
        t.StartTimer();
    }

    private void HideOtherSocks()
    {
        float fadeTime = 1;

        // Fades every unchosen sock; the bound of 5 matches the five socks.
        for (var i = 0; i < 5; i++)
        {
            if (i != _selectIndex)
            {
                TweenAlpha.Begin(Socks[i], fadeTime, 0);
                Socks[_selectIndex].gameObject.GetComponent<UITweener>().onFinished.Add(new EventDelegate(ShowWinLabel));
            }
        }

        var t = Timer.CreateTimer();
        t.AddAction(ShowOtherLabels, 1);
        t.StartTimer();
    }

    private void ShowOtherLabels()
    {
        List<int> indexes = new List<int>() { 0, 1, 2, 3 };

        for (var i = 0; i < 5; i++)
        {
            if (i != _selectIndex)
            {
                // An entry chosen by GetRandomElement is used as a position into indexes; the
                // value there selects which _otherValues entry this sock shows, and that position
                // is then removed, so four draws empty the list.
                var index = indexes.GetRandomElement();
                var result = _otherValues[indexes[index]];
                indexes.RemoveAt(index);


                // Same rule as the chosen sock: a value not above the bet shows "Collect". The
                // grey colour marks these as prizes not taken.
                if (result <= UserData.TotalBet)
                {
                    WinLabels[i].font = FontsController.Instance.Fonts[FontsController.FontNumber];
                    WinLabels[i].text =
                     (string)
                         BonusStageLocalizer.Instance.TextsNode[
                             LocalizationSettings.GetStringLanguage()
                         ]["Collect"];

                }
                else
                {
                    WinLabels[i].text = result.ToString("N0",
                                            LocalizationSettings.CurrentLanguage.CultureInfo);
                }
                WinLabels[i].color = Color.gray;
                WinLabels[i].gameObject.SetActive(true);
               
            }
        }

        var t = Timer.CreateTimer();
        t.AddAction(HideWinLabel, 2);
        t.StartTimer();


    }

    /// <summary>
    /// Adds half a second before Next.
    /// </summary>
    private void HideWinLabel()
    {
        var t = Timer.CreateTimer();
        t.AddAction(Next, 0.5f);
        t.StartTimer();
    }

    private void Next()
    {
        // A win above the bet (for example, 30 with a bet of 10) loads stage 3, where the win is
        // added to the bonus total; otherwise the player returns to the slot with the stage-1
        // total.
        if (_winValue > UserData.TotalBet)
        {
            var t = Timer.CreateTimer();
            t.AddAction(
                () =>
                {
                    ScreenshotCamera.Instance.End = LoadNextStage;
                    ScreenshotCamera.Instance.TakeScreenshot();
                }, 0.7f);
            t.StartTimer();
        }
        else
        {
            var t = Timer.CreateTimer();
            t.AddAction(
                () =>
                {
                    ScreenshotCamera.Instance.End = LoadSlot;
                    ScreenshotCamera.Instance.TakeScreenshot();
                }, 0.7f);
            t.StartTimer();
        }
    }

    private void BlockSocks()
    {
        foreach (var obj in Objects)
        {
            obj.CanSelect = false;
        }
    }

    private void UnblockSocks()
    {
        foreach (var obj in Objects)
        {
            obj.CanSelect = true;
        }
    }

    /// <summary>
    /// A null reply is reported and the socks stay blocked.
    /// </summary>
    private void ResultHandler(JSONNode result)
    {
        if (result == null)
        {
            ExceptionsHandler.BonusGameException("Christmas", 2);
            return;
        }

        // A multiplier of exactly 1 counts as no win, so _winValue stays 0 and the sock shows
        // "Collect"; any other value is scaled by the bet, so 3 times 10 gives 30.
        if (result["data"]["win"].AsInt != 1)
        {
            _winValue = UserData.TotalBet * result["data"]["win"].AsInt;
        }
        else
        {
            _winValue = 0;
        }

        // Expects at least four entries under "other".
        for (int i = 0; i < 4; i++)
        {
            _otherValues[i] = UserData.TotalBet * result["data"]["other"][i].AsInt;
        }

        UnblockSocks();
    }

    /// <summary>
    /// Adds this stage's win to the bonus total before loading stage 3.
    /// </summary>
    private void LoadNextStage()
    {
        UserData.CoinsWonInBonusGame += _winValue;
        PreloaderLevelName.LoadFromServerOrCache("christmas", 3);
    }

    /// <summary>
    /// Stage index 0 returns to the slot without adding anything from this stage.
    /// </summary>
    private void LoadSlot()
    {
        PreloaderLevelName.LoadFromServerOrCache("christmas", 0);
    }
}
