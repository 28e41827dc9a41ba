/*
 * Runs the stagecoach-pick stage of the West bonus game. Start sets fonts, music and idle
 * animations, then requests "bonus/index". ResultHandler scales the reply by TotalBet and unlocks
 * the buttons. A click goes through DiligenceClick into one of two animation chains linked by
 * EndEvent and timers: on a win, the cowgirl, the money bag and the coins play; on a loss, the
 * cowboy and then his shot. Both chains meet in ShowWinLabel, which reveals the picked value, then
 * the other values, then takes a screenshot whose End callback is LoadNextStage.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.UI;

public class WestStage3 : MonoBehaviour
{
    public AnimationDrawer BGObject;
    public AnimationDrawer[] DiligencesObjects;
    public AnimationDrawer[] DiligenceCowgirlsObjects;
    public AnimationDrawer HorsesObject;

    public AnimationDrawer FunnyCowboyObject;

    /// <summary>
    /// Five positions, one per diligence index 0–4, each halved; PlayFunnyCowboy picks one by the
    /// clicked number.
    /// </summary>
    private readonly Vector3[] _funnyCowboyPositions =
    {
        new Vector3(-8.17f, -.93f, -1f)/2,
        
        new Vector3(-3.97f,-0.82f,-1f)/2,

        new Vector3(0.01f, -0.82f,-1f)/2, 
        
        new Vector3(4.3f,-0.82f,-1f)/2,
        
        new Vector3(8.73f,-.93f,-1f)/2
    };
    
    public AnimationDrawer DustObject;

    public AnimationDrawer FunnyCowboyShotObject;

    public AnimationDrawer MoneyBagObject;

    /// <summary>
    /// Money-bag positions for the same five indices, read with _selectIndex in PlayMoneyBag.
    /// </summary>
    private readonly Vector3[] _moneyBagPositions =
    {
        new Vector3(-8.25f,-1.26f,-5f)/2, 
        
        new Vector3(-4.04f,-1.26f,-5f)/2, 

        new Vector3(0f,-1.26f,-5f)/2, 
        
        new Vector3(4.46f, -1.26f, -5f)/2,
        
        new Vector3(8.38f, -1.26f, -5f)/2
    };
    
    public AnimationDrawer CoinsObject;

    public WestStage3Object[] Buttons;
    public TMPro.TextMeshPro[] WinLabels;

    private int _selectIndex;
    private int _winValue;
    private int[] _otherValues;
    /// <summary>
    /// Indices of stagecoaches not yet clicked; DiligenceClick removes the chosen one, so
    /// ShowOtherWinLabels covers the four others.
    /// </summary>
    private HashSet<int> _numbers = new HashSet<int>()
    {
        0,
        1,
        2,
        3,
        4
    };
    
    public AudioClip BG;
    public AudioClip Lose;
    public AudioClip Win;

    public GameObject TotalWin;
    public GameObject Instruction;
    
    public TMPro.TextMeshProUGUI WinLabel;
    
    void Start()
    {
        WinLabel.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        foreach (var label in WinLabels)
        {
            label.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }
        
        // Shows only the earlier bonus coins; this stage's win is added in LoadNextStage.
        WinLabel.text = UserData.CoinsWonInBonusGame.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        
        GetComponent<AudioSource>().clip = BG;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();
        
        _winValue = 0;
        _otherValues = new int[4];
        
        BGObject.Play();
        HorsesObject.Play();
        FunnyCowboyObject.Play();
        DustObject.Play();  
        FunnyCowboyShotObject.Play();
        MoneyBagObject.Play();
        CoinsObject.Play();
        
        // The buttons stay blocked until ResultHandler answers this request.
        NetworkRequestEvent netEvent = new NetworkRequestEvent(true, "bonus/index", new string[0]);
        netEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(netEvent);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void DiligenceClick(int number)
    {
        // Blocking first stops a second click from starting another chain; the outcome is already
        // fixed by _winValue.
        BlockButtons();
        _numbers.Remove(number);
        Instruction.SetActive(false);
        _selectIndex = number;

        if (_winValue > 0)
        {
            PlayCowGirl(number);
            
            GetComponent<AudioSource>().PlayOneShot(Win);
        }
        else
        {
            PlayFunnyCowboy(number);
            GetComponent<AudioSource>().PlayOneShot(Lose);
        }

    }

    private void UnblockButtons()
    {
        foreach (var westStage3Object in Buttons)
        {
            westStage3Object.CanPress = true;
        }
    }
    
    private void BlockButtons()
    {
        foreach (var westStage3Object in Buttons)
        {
            westStage3Object.CanPress = false;
        }
    }
    
    #region win_animation
    private void PlayCowGirl(int number)
    {
        // Swaps the plain stagecoach for its cowgirl variant, and the money bag follows one second
        // later.
        DiligencesObjects[number].gameObject.SetActive(false);
        DiligenceCowgirlsObjects[number].mIndex = 0;
        DiligenceCowgirlsObjects[number].gameObject.SetActive(true);
        DiligenceCowgirlsObjects[number].Play();

        Timer timer = Timer.CreateTimer("Timer");

        timer.AddAction(PlayMoneyBag, 1f);
        timer.StartTimer();
    }

    private void PlayFunnyCowboy(int number)
    {
        FunnyCowboyObject.gameObject.transform.localPosition = _funnyCowboyPositions[number];
        FunnyCowboyObject.mIndex = 0;
        FunnyCowboyObject.gameObject.SetActive(true);
        // The chain runs cowboy end, then PlayFunnyCowboyShot, then ShotEnd, then ShowWinLabel;
        // the handler is added on each call.
        FunnyCowboyObject.EndEvent += PlayFunnyCowboyShot;
        FunnyCowboyObject.Play();
    }

    private void PlayFunnyCowboyShot()
    {
        FunnyCowboyShotObject.mIndex = 0;
        FunnyCowboyShotObject.gameObject.SetActive(true);
        FunnyCowboyShotObject.EndEvent += ShotEnd;
        FunnyCowboyShotObject.Play();
    }
    
    private void PlayFunnyCowboyEnd()
    {
        
    }

    private void PlayMoneyBag()
    {
        // Uses _selectIndex, set in DiligenceClick, because the timer callback takes no argument.
        MoneyBagObject.gameObject.transform.localPosition = _moneyBagPositions[_selectIndex];
        MoneyBagObject.gameObject.SetActive(true);
        MoneyBagObject.EndEvent += PlayCoins;
        MoneyBagObject.Play();
    }

    private void PlayCoins()
    {
        CoinsObject.mIndex = 0;
        CoinsObject.gameObject.SetActive(true);
        CoinsObject.EndEvent += CoinsEnd;
        CoinsObject.Play();

        // HideCowGirl restores the stagecoach 0.5 s into the coins, while CoinsEnd shows the label
        // when the coins finish.
        Timer timer = Timer.CreateTimer("Timer");

        timer.AddAction(HideCowGirl, 0.5f);
        timer.StartTimer();
    }

    private void HideCowGirl()
    {
        DiligenceCowgirlsObjects[_selectIndex].gameObject.SetActive(false);
        DiligencesObjects[_selectIndex].mIndex = 0;
        DiligencesObjects[_selectIndex].gameObject.SetActive(true);
        DiligencesObjects[_selectIndex].Play();
    }
    
    private void CoinsEnd()
    {
        CoinsObject.gameObject.SetActive(false);
        ShowWinLabel();
    }
    #endregion
    
    private void ShotEnd()
    {
        FunnyCowboyShotObject.gameObject.SetActive(false);
        ShowWinLabel();
    }
    
    private void ShowWinLabel()
    {
        // The label is set to "+value" first and replaced by the "Collect" text when the win is
        // zero.
        WinLabels[_selectIndex].text = "+" + _winValue.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        
        if (_winValue == 0)
        {
            WinLabels[_selectIndex].text = (string) BonusStageLocalizer.Instance.TextsNode[
                LocalizationSettings.GetStringLanguage()]["Collect"];
        }
        
        
        WinLabels[_selectIndex].gameObject.SetActive(true);
        
        Timer timer = Timer.CreateTimer("Timer");
        
        timer.AddAction(ShowOtherWinLabels, 0.5f);
        
        timer.StartTimer();
    }

    private void ShowOtherWinLabels()
    {
        // The total includes this win before LoadNextStage stores it; for example, 100 plus 50
        // shows 150.
        WinLabel.text = (UserData.CoinsWonInBonusGame + _winValue).ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        
        var first = true;
        var number = 0;
        foreach (var n in _numbers)
        {
            // Pairs the k-th remaining index with _otherValues[k], and a zero value shows the
            // "Collect" text instead of a number.
            if (_otherValues[number] == 0)
            {
                WinLabels[n].text = (string) BonusStageLocalizer.Instance.TextsNode[
                    LocalizationSettings.GetStringLanguage()]["Collect"];
            }
            else
            {
                WinLabels[n].text =
                    _otherValues[number].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }
            WinLabels[n].gameObject.SetActive(true);
            if (first)
            {
                // Only the first iteration schedules HideOtherLabels, so it runs once.
                Timer timer = Timer.CreateTimer("Timer");
        
                timer.AddAction(HideOtherLabels, 1.2f);
                timer.StartTimer();
                
                first = false;
            }
            number++;
        }
    }

    private void HideOtherLabels()
    {
        // After 0.5 s, all labels are hidden and the screenshot is taken with LoadNextStage as its
        // End callback.
        Timer timer = Timer.CreateTimer("Timer");
        
        timer.AddAction(() =>
        {
            foreach (var winLabel in WinLabels)
            {
                winLabel.gameObject.SetActive(false);
            }
            
            ScreenshotCamera.Instance.End = LoadNextStage;
            ScreenshotCamera.Instance.TakeScreenshot();

        }, 0.5f);
        
        timer.StartTimer();
    }
    
    private void ResultHandler(SimpleJSON.JSONNode result)
    {
        // A null reply reports a West stage 3 bonus exception and returns, leaving the buttons
        // blocked.
        if (result == null) { ExceptionsHandler.BonusGameException("West", 3); return; }

        // For example, a TotalBet of 10 and a win of 5 give 50.
        _winValue = UserData.TotalBet*result["data"]["win"].AsInt;

        for (var i = 0; i < 4; ++i)
        {
            _otherValues[i] = UserData.TotalBet*result["data"]["other"][i].AsInt;
        }

        UnblockButtons();
    }
    
    private void LoadNextStage()
    {
        UserData.CoinsWonInBonusGame += _winValue;
        
        // Unlike stage 2, this stage loads level 0 whatever the win.
        PreloaderLevelName.LoadFromServerOrCache("west", 0, false, false, false);
    }
}
