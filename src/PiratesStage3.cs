/*
 * Runs a single-pick bonus round. On start it loops the background music, shows the coins already
 * won in the bonus, and asks the server for the result while all objects are blocked. When the
 * reply arrives, the win is scaled by the total bet and added to the bonus total, and the objects
 * are unlocked. A pick from a PiratesStage3Object blocks them again and plays that object's clip
 * with a win or lose sound. Timers then fade the background, reveal the treasure or the skeleton,
 * update the labels, take a screenshot and load the slot scene.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using TMPro;

public class PiratesStage3 : MonoBehaviour
{
    public PiratesStage3Object[] Objects;

    public Animation BG1;
    public GameObject BG2;
    public GameObject SkeletonRoot;
    public AnimationDrawer Skeleton;
    public GameObject TreasureRoot;
    public AnimationDrawer Treasure;
    public TextMeshProUGUI CurrentWin;
    public GameObject TotalWin;
    public TextMeshProUGUI WinLabel;

    private int _selectIndex;
    private int _winValue;
    private HashSet<int> _numbers = new HashSet<int>() { 0, 1, 2, 3, 4 };

    public AudioClip BG;
    public AudioClip Lose;
    public AudioClip Win;

    public GameObject Canvas;

    void Start()
    {
        GameManager.CurrentCanvasRoot = Canvas;

        GetComponent<AudioSource>().clip = BG;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();

        _winValue = 0;

        WinLabel.text = UserData.CoinsWonInBonusGame.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);

        NetworkRequestEvent networkEvent = new NetworkRequestEvent(true, "bonus/index");
        networkEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(networkEvent);

        // Picks stay blocked until ResultHandler has set _winValue, so ChooseGrot never reads the
        // value before the server has answered.
        BlockMaps();
    }

    void Update()
    {

    }

    public void ChooseGrot(int number)
    {
        float delta = 1f;

        _selectIndex = number;
        _numbers.Remove(number);
        BlockMaps();

        // Clip names are one-based: picking object 0 plays "Grot1".
        BG1.Play("Grot" + (number + 1).ToString());

        if (_winValue > 0)
            GetComponent<AudioSource>().PlayOneShot(Win);
        else
            GetComponent<AudioSource>().PlayOneShot(Lose);

        Timer timer = Timer.CreateTimer("Timer");
        timer.AddAction(() => HideBG(), delta);
        // With delta = 1, the background fades 1 s after the pick and the labels update at 1.5 s.
        timer.AddAction(() => ShowWinLabel(), delta + delta * 0.5f);
        timer.StartTimer();
    }

    private void HideBG()
    {
        TweenAlpha.Begin(BG1.gameObject, 0.5f, 0f);

        if (_winValue > 0)
            TreasureRoot.SetActive(true);
        else
            SkeletonRoot.SetActive(true);
    }

    private void ShowWinLabel()
    {
        WinLabel.text = UserData.CoinsWonInBonusGame.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        CurrentWin.text = _winValue.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);

        // A zero win replaces the number with the localized "Collect" text and starts the skeleton
        // animation at 12 frames per second.
        if(_winValue == 0)
        {
            CurrentWin.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            CurrentWin.text = BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Collect"];
            Skeleton.framerate = 12;
            Skeleton.Play();
        }

        Color cl = CurrentWin.color;
        CurrentWin.color = cl;

        CurrentWin.gameObject.SetActive(true);

        Timer timer = Timer.CreateTimer("Timer");

        timer.AddAction(
            delegate()
            {
                // LoadSlot is set as the camera's End callback before the screenshot is requested.
                ScreenshotCamera.Instance.End = LoadSlot;
                ScreenshotCamera.Instance.TakeScreenshot();
            }, 2.5f);

        timer.StartTimer();
    }

    private void BlockMaps()
    {
        foreach (var item in Objects)
            item.CanSelect = false;
    }

    private void UnblockMaps()
    {
        foreach (var item in Objects)
            item.CanSelect = true;
    }

    private void ResultHandler(JSONNode result)
    {
        if (result == null)
            ExceptionsHandler.BonusGameException("Pirates", 3);
        else
        {
            // For example, a total bet of 50 and a server win of 3 gives 150 coins. A null reply
            // goes to ExceptionsHandler instead, and the objects stay blocked.
            _winValue = UserData.TotalBet * result["data"]["win"].AsInt;
            UserData.CoinsWonInBonusGame += _winValue;
            UnblockMaps();
        }
    }
    private void LoadSlot()
    {
        PreloaderLevelName.LoadFromServerOrCache("pirates", 0);
    }
}
