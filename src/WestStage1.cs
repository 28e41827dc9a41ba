/*
 * Runs a horseshoe pick. On start it resets the bonus total, loops the music and requests the
 * result. Horseshoes stay locked until ResultHandler stores the player's win and four other
 * values, each scaled by the total bet. A pick removes its index from _numbers, locks every
 * horseshoe and chains the reveal through timers and tween-finished callbacks: the picked label,
 * then fading the other horseshoes, their labels, hiding all labels, and finally the total win
 * animation. The last step takes a screenshot, then adds the win to the bonus total and loads the
 * next west level.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using TMPro;

public class WestStage1 : MonoBehaviour
{
    public Animator WinAnimation;
    public ParticleSystem Coins;
    public TextMeshProUGUI WinLabel;
    public Animator[] Horseshoes;
    public WestStage1Object[] Objects;
    public UILabel[] WinLabels;

    private int _selectIndex;
    private int _winValue;
    private int[] _otherValues;
    /// <summary>
    /// Indices of unpicked horseshoes. After a pick it holds four, one for each of the four other
    /// values.
    /// </summary>
    private HashSet<int> _numbers = new HashSet<int>(){ 0, 1, 2, 3, 4 };

    public AudioClip BG;
    public AudioClip Horseshoe;

    void Start()
    {
        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.BonusGame;

        UserData.CoinsWonInBonusGame = 0;

        GetComponent<AudioSource>().clip = BG;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();
        
        _winValue = 0;
        _otherValues = new int[4];

        NetworkRequestEvent networkEvent = new NetworkRequestEvent(true, "bonus/index");       
        networkEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(networkEvent);
    }

    public void SelectHorseshoe(int number)
    {
        _numbers.Remove(number);
        
        _selectIndex = number;

        BlockHorseshoes();
        
        HideHorseshoe();
    }

    private void HideHorseshoe()
    {
        Horseshoes[_selectIndex].SetBool("Play", true);

        Timer timer = Timer.CreateTimer("Timer");
        timer.AddAction(() => ShowWinLabel(), 0.5f);
        timer.StartTimer();
    }

    private void ShowWinLabel()
    {
        WinLabels[_selectIndex].text = "+" + _winValue.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        WinLabels[_selectIndex].gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
        WinLabels[_selectIndex].color = new Color(1f, 1f, 1f, 0f);
        WinLabels[_selectIndex].gameObject.SetActive(true);

        TweenScale.Begin(WinLabels[_selectIndex].gameObject, 0.5f, new Vector3(1f, 1f, 1f));
        TweenAlpha.Begin(WinLabels[_selectIndex].gameObject, 0.5f, 1f);

        // The rest of the reveal starts only when this label's tween reports that it has finished.
        WinLabels[_selectIndex].gameObject.GetComponent<UITweener>().onFinished.Add(new EventDelegate(HideOtherHorseshoes));
    }

    private void HideOtherHorseshoes()
    {
        bool first = true;

        foreach (int i in _numbers)
        {
            TweenAlpha.Begin(Horseshoes[i].gameObject, 0.5f, 0f);

            // Only the first faded horseshoe gets the callback, so ShowOtherWinLabels runs once
            // instead of once per horseshoe.
            if (first)
            {
                Horseshoes[i].gameObject.GetComponent<UITweener>().onFinished.Add(new EventDelegate(ShowOtherWinLabels));
                first = false;
            }
        }
    }

    private void ShowOtherWinLabels()
    {
        bool first = true;
        int index = 0;

        foreach (var i in _numbers)
        {
            // Other values are handed out in the order the set enumerates the remaining indices,
            // with index running from 0 to 3.
            WinLabels[i].text = _otherValues[index].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            WinLabels[i].gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            WinLabels[i].color = new Color(1f, 1f, 1f, 0f);
            WinLabels[i].gameObject.SetActive(true);

            TweenAlpha.Begin(WinLabels[i].gameObject, 0.5f, 1f);
            TweenScale.Begin(WinLabels[i].gameObject, 0.5f, new Vector3(1f, 1f, 1f));

            // One timer covers all labels, because they share the same 0.5 s fade-in.
            if (first)
            {
                Timer timer = Timer.CreateTimer("Timer");
                timer.AddAction(() => HideAllLabels(), 1.2f);
                timer.StartTimer();

                first = false;
            }

            index++;
        }
    }

    private void HideAllLabels()
    {
        for(int i = 0; i < WinLabels.Length; i++)
        {
            // Each label, picked or not, is faded out; its scale tween component is removed first.
            Destroy(WinLabels[i].gameObject.GetComponent<TweenScale>());
            TweenAlpha.Begin(WinLabels[i].gameObject, 0.5f, 0f);
        }

        Timer timer = Timer.CreateTimer("Timer");
        timer.AddAction(() => PlayAnimations(), 0.5f);
        timer.StartTimer();
    }

    private void PlayAnimations()
    {
        PlayTotalWinAnimation();

        WinLabel.text = _winValue.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);

        GetComponent<AudioSource>().PlayOneShot(Horseshoe);

        Timer timer = Timer.CreateTimer("Timer");
        timer.AddAction(
            delegate()
            {
                ScreenshotCamera.Instance.End = LoadNextStage;
                ScreenshotCamera.Instance.TakeScreenshot();
            }, 3.6f);

        timer.StartTimer();
    }

    private void PlayTotalWinAnimation()
    {
        WinAnimation.SetBool("Play", true);

        Timer timer = Timer.CreateTimer("Timer");
        timer.AddAction(() => Coins.Play(), 0.2f);
        timer.StartTimer();
    }

    private void UnblockHorseshoes()
    {
        foreach (var item in Objects)
            item.CanSelect = true;
    }

    private void BlockHorseshoes()
    {
        foreach (var item in Objects)
            item.CanSelect = false;
    }

    private void ResultHandler(JSONNode result)
    {
        if (result == null)
            ExceptionsHandler.BonusGameException("West", 1);
        else
        {
            _winValue = UserData.TotalBet * result["data"]["win"].AsInt;
            // Exactly four other values are read, one for each horseshoe left after the pick.
            // Example: a bet of 20 and a win of 3 gives 60.
            for (int i = 0; i < 4; i++)
                _otherValues[i] = UserData.TotalBet * result["data"]["other"][i].AsInt;
            UnblockHorseshoes();
        }            
    }

    private void LoadNextStage()
    {
        // The win is added to the bonus total only here, just before the next level loads.
        UserData.CoinsWonInBonusGame += _winValue;
        PreloaderLevelName.LoadFromServerOrCache("west", 2);
    }
}
