/*
 * Runs the revolver-pick stage of the West bonus game. Start plays looping music and requests
 * "bonus/index". ResultHandler turns the reply into coin values and makes the revolvers pickable.
 * A pick goes through ShowPistol and HideRevolver, and one second later PlayAnimation shows either
 * an empty gun or a full gun with coins, based on the win value fetched earlier. Both paths end
 * with a screenshot whose End callback is LoadNextStage, which adds the win to the bonus total and
 * loads the next level.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class WestStage2 : MonoBehaviour
{
    public GameObject BG;
    public GameObject ScaleObject;
    public GameObject PistolScaleObject;
    public ParticleSystem Coins;
    public Animator[] Revolvers;
    public Animator Revolver;
    public WestStage2Object[] Objects;
    public TMPro.TextMeshProUGUI[] WinLabels;

    /// <summary>
    /// Index of the picked revolver, set by ShowPistol and used by HideRevolver to choose which
    /// Animator plays.
    /// </summary>
    private int _selectIndex;
    /// <summary>
    /// Coin value of the pick, filled by ResultHandler before any pick is possible; zero selects
    /// the lose path in PlayAnimation.
    /// </summary>
    private int _winValue;
    /// <summary>
    /// Coin values for the four revolvers left after the pick, read in _numbers enumeration order
    /// by ShowOtherWinLabels.
    /// </summary>
    private int[] _otherValues;
    /// <summary>
    /// Indices of revolvers not yet picked; ShowPistol removes the chosen one, so four remain for
    /// the reveal methods.
    /// </summary>
    private HashSet<int> _numbers = new HashSet<int>()
    {
        0,
        1,
        2,
        3,
        4
    };

    public GameObject Instruction;
    public GameObject TotalWin;
    public TMPro.TextMeshProUGUI WinLabel;
    
    public AudioClip BGSound;
    public AudioClip WinSound;
    public AudioClip LoseSound;
    
    public TMPro.TextMeshProUGUI WinLabelMain;
    
    private void Start()
    {
        // Shows only the coins already won in this bonus game, because this stage's win is not
        // added until LoadNextStage.
        WinLabel.text = UserData.CoinsWonInBonusGame.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        
        GetComponent<AudioSource>().clip = BGSound;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();
        _winValue = 0;
        // Four slots, matching both the four revolvers left after one pick and the four values
        // ResultHandler reads.
        _otherValues = new int[4];
        
        // The revolvers stay unselectable until this request answers, because only ResultHandler
        // unblocks them.
        NetworkRequestEvent netEvent = new NetworkRequestEvent(true, "bonus/index", new string[0]);
        netEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(netEvent);
    }

    private void Update()
    {
        
    }

    public void ShowPistol(int number)
    {
        // Removing an absent number leaves the set unchanged, and BlockRevolvers right after stops
        // a second pick from starting another sequence.
        _numbers.Remove(number);
        _selectIndex = number;
        BlockRevolvers();
        HideRevolver();
    }

    private void HideRevolver()
    { 
        Revolvers[_selectIndex].SetBool("Play", true);
        
        // PlayAnimation runs one second after the revolver animation starts.
        Timer timer = Timer.CreateTimer("Timer");

        timer.AddAction(PlayAnimation, 1f);
        timer.StartTimer();
        
        Instruction.SetActive(false);
        TotalWin.SetActive(false);

    }

    private void PlayAnimation()
    {
        int v = _winValue;
        ScaleBG1();

        // The lose path dims the background, shows the gun without its full state, shows the
        // "Collect" text after 3 s, and takes the screenshot 2 s after that.
        if (v == 0)
        {
            BG.GetComponent<SpriteRenderer>().material.color = new Color(0.3f, 0.3f, 0.3f, 1);
            GetComponent<AudioSource>().PlayOneShot(LoseSound);
            Revolver.SetBool("GunFull",false);
            Revolver.SetBool("ShowGun", true);

            Timer timer = Timer.CreateTimer("Timer");
            
            timer.AddAction(() =>
            {
                WinLabelMain.gameObject.SetActive(true);
                WinLabelMain.font = FontsController.Instance.Fonts[FontsController.FontNumber];
                WinLabelMain.text = (string) BonusStageLocalizer.Instance.TextsNode[
                    LocalizationSettings.GetStringLanguage()]["Collect"];
                
                Timer tmpTimer = Timer.CreateTimer("Timer");
            
                tmpTimer.AddAction(() =>
                {
                    // LoadNextStage is given to the screenshot camera as its End callback rather
                    // than called directly.
                    ScreenshotCamera.Instance.End = LoadNextStage;
                    ScreenshotCamera.Instance.TakeScreenshot();
                    
                }, 2f);
            
                tmpTimer.StartTimer();
            }, 3f);
            
            timer.StartTimer();
        }
        else
        {
            // The label shows the total including this win before UserData is changed; for
            // example, 100 already won plus a win of 50 shows 150.
            WinLabel.text =(UserData.CoinsWonInBonusGame + _winValue).ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            Revolver.SetBool("GunFull",true);
            Revolver.SetBool("ShowGun", true);
            Coins.Play();
            BG.GetComponent<SpriteRenderer>().material.color = new Color(0.3f, 0.3f, 0.3f, 1);
            GetComponent<AudioSource>().PlayOneShot(WinSound);
            
            Timer timer = Timer.CreateTimer("Timer");
            
            timer.AddAction(() =>
            {
                WinLabelMain.gameObject.SetActive(true);
                WinLabelMain.text ="+" +  _winValue.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);

                Timer tmpTimer = Timer.CreateTimer("Timer");
            
                tmpTimer.AddAction(HideWinLabelMain, 2f);
            
                tmpTimer.StartTimer();
            }, 3f);
            
            // Uses the same timer as the label action but a later delay, so the zoom starts after
            // the "+win" label appears.
            timer.AddAction(ScaleBG2, 4f);
            
            timer.StartTimer();
        }
    }

    private void HideWinLabelMain()
    {
        WinLabelMain.gameObject.SetActive(false);
    }

    private void ScaleBG1()
    {
        // The scale is relative: the current scale is multiplied by 1.5 over 2 s, so 2,2,2 becomes
        // 3,3,3.
        float scale = 1.5f;
        
        float time = 2f;

        Vector3 endScale = new Vector3(ScaleObject.transform.localScale.x *scale, ScaleObject.transform.localScale.y *scale, ScaleObject.transform.localScale.z *scale);
        
        iTween.ScaleTo(ScaleObject, iTween.Hash("scale", endScale, "time", time, "easetype", "linear"));
    }

    private void ScaleBG2()
    {
        float time = 1f;

        // The scale is absolute: 12.5 × 16 gives 200 on each axis, whatever the current scale is.
        Vector3 endScale = new Vector3(12.5f*16f, 12.5f*16f, 12.5f*16f);
        
        // iTween calls ScaleBG2End by name on this game object when the tween finishes, so
        // renaming that method breaks the chain.
        iTween.ScaleTo(ScaleObject, iTween.Hash("scale", endScale, "time", time, "easetype", "linear", "oncomplete",
            "ScaleBG2End", "oncompletetarget", this.gameObject)); 
    }
    
    void ScaleBG2End()
    {
        // Restores the full brightness that PlayAnimation dimmed to 0.3.
        BG.GetComponent<SpriteRenderer>().material.color = new Color(1f, 1f, 1f);
        TotalWin.SetActive(true);
        WinLabel.text = (UserData.CoinsWonInBonusGame + _winValue).ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);

        Timer timer = Timer.CreateTimer("Timer");
            
        timer.AddAction(() =>
        {
            ScreenshotCamera.Instance.End = LoadNextStage;
            ScreenshotCamera.Instance.TakeScreenshot();
            
        }, 2f);
            
        timer.StartTimer();
    }

    /// <summary>
    /// Fades each unpicked revolver out over 0.5 s; only the first one gets the onFinished handler,
    /// so ShowOtherWinLabels runs once.
    /// </summary>
    private void HideOtherRevolvers()
    {
        var first = true;
        foreach (var n in _numbers)
        {
            TweenAlpha.Begin(Revolvers[n].gameObject, 0.5f, 0);
            if (first)
            {
                Revolvers[n].gameObject.GetComponent<UITweener>().onFinished.Add(new EventDelegate(ShowOtherWinLabels));
                first = false;
            }
            
        }
    }

    private void ShowOtherWinLabels()
    {
        TotalWin.SetActive(true);
        var first = true;
        var number = 0;
        // Pairs the k-th index enumerated from _numbers with _otherValues[k]; each label starts at
        // zero scale and fully transparent, then grows and fades in over 0.5 s.
        foreach (var n in _numbers)
        {
            WinLabels[n].text = _otherValues[number].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            WinLabels[n].gameObject.transform.localScale = new Vector3(0,0,0);
            WinLabels[n].color = new Color(1, 1, 1, 0);
            WinLabels[n].gameObject.SetActive(true);
            TweenAlpha.Begin(WinLabels[n].gameObject, 0.5f, 1f);
            TweenScale.Begin(WinLabels[n].gameObject, 0.5f, new Vector3(1,1,1));
            // Only the first iteration schedules HideOtherLabels, so it runs once, 1.2 s later.
            if (first)
            {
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
        var first = true;
        var number = 0;
        foreach (var n in _numbers)
        {
            TweenAlpha.Begin(WinLabels[n].gameObject, 0.5f, 0);
            if (first)
            {
                // The screenshot and stage change hang on the first label's fade only, so they
                // fire once.
                WinLabels[n].gameObject.GetComponent<UITweener>().onFinished.Add(new EventDelegate(() =>
                {
                    ScreenshotCamera.Instance.End = LoadNextStage;
                    ScreenshotCamera.Instance.TakeScreenshot();
                }));
                
                first = false;
            }

            number++;
        }
    }

    private void UnblockRevolvers()
    {
        foreach (var westStage2Object in Objects)
        {
            westStage2Object.CanSelect = true;
        }
    }
    
    private void BlockRevolvers()
    {
        foreach (var westStage2Object in Objects)
        {
            westStage2Object.CanSelect = false;
        }
    }
    
    private void ResultHandler(SimpleJSON.JSONNode result)
    {
        // A null reply reports a West stage 2 bonus exception and returns, leaving the revolvers
        // blocked.
        if (result == null) { ExceptionsHandler.BonusGameException("West", 2); return; }

        // The server multipliers are scaled by TotalBet; for example, a TotalBet of 10 and a win
        // of 5 give 50, and the loop reads other[0] to other[3] the same way.
        _winValue = UserData.TotalBet*result["data"]["win"].AsInt;

        for (var i = 0; i < 4; ++i)
        {
            _otherValues[i] = UserData.TotalBet*result["data"]["other"][i].AsInt;
        }

        UnblockRevolvers();
    }

    private void LoadNextStage()
    {
        // This is the only place the win is added to the stored bonus total.
        UserData.CoinsWonInBonusGame += _winValue;
        
        // A nonzero win continues to west level 3, and a zero win goes to level 0.
        if (_winValue > 0)
        {
            PreloaderLevelName.LoadFromServerOrCache("west", 3, false, false, false);
        
        }
        else
        {
            PreloaderLevelName.LoadFromServerOrCache("west", 0, false, false, false);
        }

    }
}
