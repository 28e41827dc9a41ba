using UnityEngine;
using System.Collections.Generic;

public class PiratesStage2 : MonoBehaviour
{
    public GameObject Hint;
    public GameObject[] Cannons;
    public GameObject Ship;
    public PiratesStage2Object[] Objects;
    public TMPro.TextMeshProUGUI[] WinLabels;
    public GameObject TotalWin;
    public TMPro.TextMeshProUGUI WinLabel;
    private int _selectIndex;
    private int _winValue;
    public List<int> OtherValues;
    private HashSet<int> _numbers = new HashSet<int>{ 0, 1, 2, 3,4 };

    public AudioClip BG;
    public AudioClip Lose;
    public AudioClip Win;

    public GameObject Canvas;

    private void Start()
    {
        GameManager.CurrentCanvasRoot = Canvas;
        GetComponent<AudioSource>().clip = BG;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();
        _winValue = 0;
        OtherValues = new List<int> { 500, 1000, 2000, 0, 0 };
        WinLabel.text = UserData.CoinsWonInBonusGame.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        var request = new NetworkRequestEvent(true, "bonus/index");
        request.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(request);
        BlockMaps();
    }

    private void Update()
    {
    }

    public void MakeShoot(int number)
    {
#if DEBUG_MODE
        DebugConsole.Log(number.ToString());
#endif
        float time = 1f;
        _selectIndex = number;
        _numbers.Remove(number);
        BlockMaps();
        if (_selectIndex == 0 || _selectIndex == 4)
        {
            Cannons[_selectIndex].GetComponent<AnimationDrawer>().framerate = 24;
        }
        else
        {
            Cannons[_selectIndex].GetComponent<AnimationDrawer>().framerate = 10;
        }

        Cannons[_selectIndex].GetComponent<AnimationDrawer>().Play();
        Cannons[_selectIndex].GetComponent<AnimationDrawer>().EndEvent += ShowWinLabel;
        if (_winValue > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(Win);
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(Lose);
        }

        if (Hint != null)
        {
            Hint.gameObject.SetActive(false);
        }
    }

    private void ShowWinLabel()
    {
        WinLabel.text = UserData.CoinsWonInBonusGame.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        WinLabels[_selectIndex].text = _winValue.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        if (_winValue == 0)
        {
            WinLabels[_selectIndex].font = FontsController.Instance.Fonts[FontsController.FontNumber];
            WinLabels[_selectIndex].text = (string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Collect"];
        }
        else
        {
            TweenAlpha.Begin(Ship, 0.5f, 0f);
        }
        var color = WinLabels[_selectIndex].color;
        WinLabels[_selectIndex].color = color;
        WinLabels[_selectIndex].gameObject.SetActive(true);
        var timer = Timer.CreateTimer("Timer");
        timer.AddAction(ShowOtherLabels, 0.7f);
        timer.StartTimer();
    }

    private void ShowOtherLabels()
    {
        foreach (var number in _numbers)
        {
            var random = OtherValues.GetRandomElement();
            var value = OtherValues[random];
            OtherValues.RemoveAt(random);
            WinLabels[number].text = value.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            if (value == 0)
            {
                WinLabels[number].font = FontsController.Instance.Fonts[FontsController.FontNumber];
                WinLabels[number].text = (string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Collect"];
            }

            var color = Color.gray;
            WinLabels[number].color = color;
            WinLabels[number].gameObject.SetActive(true);
        }

        if (_winValue > 0)
        {

            var timer = Timer.CreateTimer("Timer");
            timer.AddAction(() =>
            {
                ScreenshotCamera.Instance.End = LoadNextStage;
                ScreenshotCamera.Instance.TakeScreenshot();
            }, 2.5f);
            timer.StartTimer();
        }
        else
        {
            var timer = Timer.CreateTimer("Timer");
            timer.AddAction(() =>
            {
                ScreenshotCamera.Instance.End = LoadSlot;
                ScreenshotCamera.Instance.TakeScreenshot();
            }, 2.5f);
            timer.StartTimer();
        }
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
            ExceptionsHandler.BonusGameException("Pirates", 2);
            return;
        }

#if DEBUG_MODE
        DebugConsole.LogWarning(result["data"].ToString());
#endif
        _winValue = UserData.TotalBet * result["data"]["win"].AsInt;
        UserData.CoinsWonInBonusGame += _winValue;
        for (var i = 0; i < 4; i++)
        {
            OtherValues[i] = UserData.TotalBet * result["data"]["other"][i].AsInt;
        }

        UnblockMaps();
    }

    private void LoadNextStage()
    {
        PreloaderLevelName.LoadFromServerOrCache("pirates", 3, false, false, false);
    }

    private void LoadSlot()
    {
        PreloaderLevelName.LoadFromServerOrCache("pirates", 0, false, false, false);
    }
}
