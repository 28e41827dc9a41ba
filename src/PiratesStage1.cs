using UnityEngine;
using System.Collections.Generic;

public class PiratesStage1 : MonoBehaviour
{
    public GameObject[] Maps;
    public GameObject[] Coins;
    public PiratesStage1Object[] Objects;
    public UnityEngine.UI.Text[] WinLabels;
    public GameObject TotalWin;
    public TMPro.TextMeshProUGUI WinLabel;
    private int _selectIndex;
    private int _winValue;
    public List<int> OtherValues;
    private HashSet<int> _numbers = new HashSet<int>{ 0, 1, 2, 3,4 };

    private bool isInited = false;
    public AudioClip BG;
    public AudioClip Win;

    public GameObject Canvas;

    private void Start()
    {
        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.BonusGame;
        GameManager.CurrentCanvasRoot = Canvas;
        WinLabel.text = UserData.CoinsWonInBonusGame.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);

        foreach (var obj in Objects)
        {
            obj.gameObject.SetActive(true);
        }

        GetComponent<AudioSource>().clip = BG;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();
        _winValue = 0;
        OtherValues = new List<int> { 500, 1000, 2000, 4000 };
        var request = new NetworkRequestEvent(true, "bonus/index");
        request.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(request);
        BlockMaps();
    }

    private void Update()
    {
    }

    public void HideMap(int number)
    {
        if (!isInited)
            return;
		
#if DEBUG_MODE
        DebugConsole.Log(number.ToString());
#endif
        float time = 1f;
        _selectIndex = number;
        _numbers.Remove(number);
        BlockMaps();
        TweenAlpha.Begin(Maps[number], time, 0f);
        Maps[_selectIndex].gameObject.GetComponent<UITweener>().onFinished.Add(new EventDelegate(ShowWinLabel));
        GetComponent<AudioSource>().PlayOneShot(Win);
    }

    private void ShowWinLabel()
    {
        WinLabel.text = _winValue.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        WinLabels[_selectIndex].text = _winValue.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        var color = WinLabels[_selectIndex].color;
        color.a = 0f;
        WinLabels[_selectIndex].color = color;
        VisualEffects.UITextChangeAlpha(WinLabels[_selectIndex], 0f, 1f, 0.5f);
        WinLabels[_selectIndex].gameObject.SetActive(true);
        Coins[_selectIndex].SetActive(true);
        TweenAlpha.Begin(Coins[_selectIndex], 0.5f, 1f);
        var timer = Timer.CreateTimer("Timer");
        timer.AddAction(HideOtherMaps, 1.5f);
        timer.StartTimer();
    }

    private void HideOtherMaps()
    {
        float time = 1f;
        for (var i = 0; i < 5; i++)
        {
            if (i != _selectIndex)
            {
                TweenAlpha.Begin(Maps[i], time, 0f);
            }
        }

        var timer = Timer.CreateTimer("Timer");
        timer.AddAction(ShowOtherLabels, 1f);
        timer.StartTimer();
    }

    private void ShowOtherLabels()
    {
        var index = 0;
        foreach (var number in _numbers)
        {
            WinLabels[number].text = OtherValues[index].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            var color = Color.gray;
            color.a = 0f;
            WinLabels[number].color = color;
            WinLabels[number].gameObject.SetActive(true);
            VisualEffects.UITextChangeAlpha(WinLabels[number], 0f, 1f, 0.5f);
            Coins[number].SetActive(true);
            TweenAlpha.Begin(Coins[number], 0.5f, 1f);
            index++;
        }

        var timer = Timer.CreateTimer("Timer");
        timer.AddAction(() =>
        {
            ScreenshotCamera.Instance.End = LoadNextStage;
            ScreenshotCamera.Instance.TakeScreenshot();
        }, 2.5f);
        timer.StartTimer();
    }

    private void BlockMaps()
    {
        foreach (var obj in Objects)
        {
            obj.CanSelect = false;
        }
    }

    private void UnblockMaps()
    {
        foreach (var obj in Objects)
        {
            obj.CanSelect = true;
        }
    }

    private void ResultHandler(SimpleJSON.JSONNode result)
    {
        if (ReferenceEquals(result, null))
        {
            ExceptionsHandler.BonusGameException("Pirates", 1);
            return;
        }

#if DEBUG_MODE
        DebugConsole.LogWarning(result["data"].ToString());
#endif
        _winValue = UserData.TotalBet * result["data"]["win"].AsInt;
        UserData.CoinsWonInBonusGame = _winValue;
        for (var i = 0; i < 4; i++)
        {
            OtherValues[i] = UserData.TotalBet * result["data"]["other"][i].AsInt;
        }

        UnblockMaps();
        isInited = true;
    }

    private void LoadNextStage()
    {
        PreloaderLevelName.LoadFromServerOrCache("pirates", 2, false, false, false);
    }
}
