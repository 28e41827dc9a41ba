/*
 * Runs a three-throw snowball round in which a press picks one of five targets, a server reply
 * decides the win, and a snowball flies while a boy runs out and back. ThrowSnowball records the
 * choice, blocks input and queues a request. ResultHandler scores the reply and, after a timer,
 * CreateSnowball starts the tweens whose completion chains through OnCompleteSnowBallMove,
 * ShowWinLabel, InvokeHideWinlabel and HideWinlabel. The fields _selectIndex, SnowBallIndex,
 * BoyIndex and _winValue carry one throw through this chain, so the next throw has to wait until
 * input is unblocked. The round ends after the third throw or at the first zero win, then LoadNext
 * adds _localWin to the bonus total and loads stage 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class ChristmasStage1 : MonoBehaviour
{

    public GameObject Scaleobj;
    public ChristmasStage1Object[] Stage1Objects;
    public GameObject[] TapMeObjects;
    public GameObject[] Elements;
    public AnimationDrawer Hands;

    public GameObject SnowBallPrefab;
    public GameObject SnowAnimPrefab;

    private GameObject _activeSnowBall;
    private GameObject _activeSnowAnim;

    /// <summary>
    /// Filled in Start from each boy's local position so OnCompleteSnowBallMove can tween the boy
    /// back to where he began.
    /// </summary>
    private Vector3[] _boysStartPositions;

    public GameObject[] Boys;

    public int SnowBallIndex;
    public int BoyIndex;

    public GameObject Instruction;
    public GameObject TotalWin;
    public TextMeshProUGUI WinValue;

    public AudioClip BG;
    public AudioClip[] BoysSound;
    public AudioClip Win;
    public AudioClip Lose;

    /// <summary>
    /// Indexed by BoyIndex; each entry is where that boy runs to while the snowball is in flight.
    /// </summary>
    private Vector3[] _boysFinishPositions = {
        new Vector3(0, 1.67f, 0),
        new Vector3(0, 2.52f, 0),
        new Vector3(0, 0.03f, 0),
        new Vector3(0, 0.3f, 0),
        new Vector3(8.2f, 2.81f, 0)
    };

    /// <summary>
    /// Splash positions indexed by SnowBallIndex, used only after a winning throw.
    /// </summary>
    private Vector3[] _snowAnimPositions = {
        new Vector3(-8.77f, 3.26f, -20),
        new Vector3(-3.4f, 0.58f, -20),
        new Vector3(0.19f, 0.83f, -20),
        new Vector3(4.48f, 4.2f, -20),
        new Vector3(8.46f, 2.29f, -20)
    };

    /// <summary>
    /// End points for a hit snowball, indexed by the chosen target.
    /// </summary>
    private Vector3[] _snowBallPositions = {
        new Vector3(-8.39f, 2.99f, -20),
        new Vector3(-3, 0.14f, -20),
        new Vector3(0.56f, 0.57f, -20),
        new Vector3(3.44f, 4.29f, -20),
        new Vector3(8.57f, 3.2f, -20) 
    };

    /// <summary>
    /// End points for a missed snowball, indexed by the chosen target; the miss tween also runs 0.3
    /// s longer.
    /// </summary>
    private Vector3[] _snowBallPositionsFailed = {
        new Vector3(-9.7f, 4.29f, -20),
        new Vector3(-3.34f, 1.44f, -20),
        new Vector3(0.18f, 1.21f, -20),
        new Vector3(4.74f, 4.06f, -20),
        new Vector3(9.41f, 3.95f, -20)
    };

    /// <summary>
    /// On a zero win the chosen target (key) brings out a different boy (value); for example,
    /// target 2 brings out boy 1.
    /// </summary>
    private KeyValuePair<int, int>[] _boysPairs = {
        new KeyValuePair<int, int>(0, 3),
        new KeyValuePair<int, int>(1, 4),
        new KeyValuePair<int, int>(2, 1),
        new KeyValuePair<int, int>(3, 0),
        new KeyValuePair<int, int>(4, 2),
    }; 


    /// <summary>
    /// _winValue holds the current throw's coins, while _localWin sums every throw of this round
    /// and is the amount LoadNext hands on.
    /// </summary>
    private int _winValue;
    private int _localWin;

    public TextMeshProUGUI[] WinLabels;

    private int _selectIndex;
    /// <summary>
    /// Remaining throws; ResultHandler counts it down and HideWinlabel ends the round when it
    /// reaches 0.
    /// </summary>
    private int _step = 3;

    public TextMeshProUGUI Step;

    // Use this for initialization
    void Start()
    {
        // The bonus coin total is reset here, so the bonus chain starts from zero at stage 1.
        TotalWin.SetActive(false);
        GameManager.PreviousGameState = GameManager.CurrentGameState;
	    GameManager.CurrentGameState = GameState.BonusGame;
        UserData.CoinsWonInBonusGame = 0;

        GetComponent<AudioSource>().clip = BG;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();

        // The hand animation stays paused until the first server reply plays it.
        Hands.Pause();

        _boysStartPositions = new Vector3[Boys.Length];

        for (int i = 0; i < Boys.Length; i++)
        {
            _boysStartPositions[i] = Boys[i].transform.localPosition;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Stops the hand animation on its last frame, rewinds it to frame 0 and brings the
        // instruction back, so it plays once per throw.
        if (Hands.isPlaying && Hands.mIndex == (Hands.frames.Length - 1))
        {
            Hands.Pause();
            Hands.gameObject.GetComponent<SpriteRenderer>().sprite = Hands.frames[0];
            Instruction.SetActive(true);
        }

        if (_activeSnowAnim != null)
        {
            var animDrawer = _activeSnowAnim.GetComponent<AnimationDrawer>();

            // The splash object is removed as soon as its animation reaches its last frame.
            if (animDrawer.mIndex == animDrawer.frames.Length - 1)
            {
                Destroy(_activeSnowAnim);
            }
        }

    }

    /// <summary>
    /// Called by a target's press handler; number is the target index 0..4 that all the per-target
    /// arrays use. Blocking at once keeps a second press from overwriting _selectIndex before the
    /// reply arrives.
    /// </summary>
    public void ThrowSnowball(int number)
    {
        _selectIndex = number;
        var requestEvent = new NetworkRequestEvent(true, "bonus/index");
        requestEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(requestEvent);
        BlockBoys();
    }

    public void CreateSnowball()
    {
        // The boy and the hit snowball both tween for 1 s; a missed ball takes 1.3 s, so it lands
        // after the boy has stopped.
        float duration = 1;

        _activeSnowBall = Instantiate(SnowBallPrefab);
        _activeSnowBall.transform.parent = Scaleobj.transform;
        _activeSnowBall.transform.localScale = new Vector3(1, 1, 1);
        _activeSnowBall.transform.localPosition = SnowBallPrefab.transform.localPosition;

        // On a win the boy behind the chosen target runs out.
        if (_winValue > 0)
        {
            BoyIndex = SnowBallIndex;
            iTween.MoveTo(Boys[BoyIndex],
                iTween.Hash("islocal", true, "easetype", "linear",
                    "position", _boysFinishPositions[BoyIndex],
                    "time", duration));
        }
        else
        {
            BoyIndex = -1;

            // The loop leaves BoyIndex at the mapped value; for example, SnowBallIndex 4 gives boy
            // 2.
            foreach (var i in _boysPairs.Where(i => i.Key == SnowBallIndex))
            {
                BoyIndex = i.Value;
            }

            iTween.MoveTo(Boys[BoyIndex],
                iTween.Hash("islocal", true, "easetype", "linear",
                    "position", _boysFinishPositions[BoyIndex],
                    "time", duration));
        }

        GetComponent<AudioSource>().PlayOneShot(BoysSound[BoyIndex]);


        // A hit shrinks the ball to 0.4 and flies it onto the target, while a miss shrinks it to
        // 0.1 and sends it to the offset point. Both report completion to OnCompleteSnowBallMove
        // on this object.
        if (_winValue > 0)
        {
            iTween.ScaleTo(_activeSnowBall,
                iTween.Hash("easetype", "linear",
                    "time", duration,
                    "scale", new Vector3(0.4f, 0.4f, 0.4f)));

            iTween.MoveTo(_activeSnowBall,
                iTween.Hash("islocal", true, "easetype", "linear",
                    "position", _snowBallPositions[SnowBallIndex],
                    "time", duration,
                    "oncomplete", "OnCompleteSnowBallMove",
                    "oncompletetarget", gameObject));
        }
        else
        {
            iTween.ScaleTo(_activeSnowBall,
                iTween.Hash("easetype", "linear",
                    "time", duration,
                    "scale", new Vector3(0.1f, 0.1f, 0.1f)));

            iTween.MoveTo(_activeSnowBall,
                iTween.Hash("islocal", true, "easetype", "linear",
                    "position", _snowBallPositionsFailed[SnowBallIndex],
                    "time", duration + 0.3,
                    "oncomplete", "OnCompleteSnowBallMove",
                    "oncompletetarget", gameObject));
        }

    }

    /// <summary>
    /// Runs when the snowball tween ends: removes the ball, adds a splash only for a win, hides the
    /// element for BoyIndex and sends that boy back to his start position before the label appears.
    /// </summary>
    public void OnCompleteSnowBallMove()
    {
        Destroy(_activeSnowBall);

        if (_winValue > 0)
        {
            _activeSnowAnim = Instantiate(SnowAnimPrefab);
            _activeSnowAnim.transform.parent = Scaleobj.transform;
            _activeSnowAnim.transform.localScale = new Vector3(1, 1, 1);
            _activeSnowAnim.transform.localPosition = _snowAnimPositions[SnowBallIndex];
            _activeSnowAnim.GetComponent<AnimationDrawer>().enabled = true;
        }

        // On a miss BoyIndex differs from the pressed target, so the element hidden here need not
        // be the one ShowElement opened.
        HideElement(BoyIndex);

        iTween.MoveTo(Boys[BoyIndex],
            iTween.Hash("islocal", true, "easetype", "linear",
                "position", _boysStartPositions[BoyIndex],
                "time", 1));

        ShowWinLabel();
        
    }

    public void ShowElement(int number)
    {
        Elements[number].SetActive(true);
    }

    public void HideElement(int number)
    {
        Elements[number].SetActive(false);
    }


    /// <summary>
    /// Clearing CanSelect on every target makes their press handlers ignore input.
    /// </summary>
    private void BlockBoys()
    {
        foreach (var obj in Stage1Objects)
        {
            obj.CanSelect = false;
        }
    }

    private void UnblockBoys()
    {
        foreach (var obj in Stage1Objects)
        {
            obj.CanSelect = true;
        }
    }

    /// <summary>
    /// Reply for one throw; a null reply abandons the throw with input still blocked.
    /// </summary>
    private void ResultHandler(JSONNode result)
    {
        if (result == null)
        {
            ExceptionsHandler.BonusGameException("Christmas", 1);
            return;
        }

        // The multiplier times the bet; for example, a bet of 50 and a win of 4 give 200 coins,
        // which also go into _localWin.
        _winValue = UserData.TotalBet * result["data"]["win"].AsInt;

        _localWin += _winValue;

        Instruction.SetActive(false);
        Hands.Play();
        // Counts the throw as used and shows the remaining count.
        _step--;
        Step.text = _step.ToString();

        foreach (var obj in Stage1Objects)
        {
            obj.CanSelect = false;
        }


        // The pressed target is copied to SnowBallIndex only now, after the result is known.
        SnowBallIndex = _selectIndex;

        if (_winValue > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(Win);
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(Lose);
        }



        // A 1.5 s pause before the throw animation, while the hand animation plays.
        var t = Timer.CreateTimer();
        t.AddAction(CreateSnowball, 1.5f);
        t.StartTimer();
    }



    /// <summary>
    /// A zero win shows the localized "Collect" text in the font from FontsController instead of
    /// "+0".
    /// </summary>
    private void ShowWinLabel()
    {        

        WinLabels[_selectIndex].text = "+" + _winValue.ToString("N0",
                                        LocalizationSettings.CurrentLanguage.CultureInfo);

        if (_winValue == 0)
        {
            WinLabels[_selectIndex].font = FontsController.Instance.Fonts[FontsController.FontNumber];
            WinLabels[_selectIndex].text =
             (string) BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()][
                 "Collect"];
        }

        WinLabels[_selectIndex].gameObject.SetActive(true);

        // The label stays 0.5 s before the running total is shown.
        var t = Timer.CreateTimer();
        t.AddAction(InvokeHideWinlabel, 0.5f);
        t.StartTimer();
    }

    /// <summary>
    /// Shows the round total in TotalWin, then after 1 s moves on to HideWinlabel.
    /// </summary>
    void InvokeHideWinlabel()
    {
        var t1 = Timer.CreateTimer();
        t1.AddAction( HideWinlabel, 1);
        t1.StartTimer();

        TotalWin.SetActive(true);
        WinValue.text = _localWin.ToString("N0",
                LocalizationSettings.CurrentLanguage.CultureInfo);
    }

    private void HideWinlabel()
    {


        DebugConsole.LogError("Step == " + _step);

        // The round ends when all three throws are used, or earlier on any zero win; otherwise the
        // targets are unblocked for the next throw. Ending takes a screenshot whose End callback
        // is LoadNext.
        if (_step == 0)
        {
            var t1 = Timer.CreateTimer();
            t1.AddAction(
                () =>
                {
                    ScreenshotCamera.Instance.End = LoadNext;
                    ScreenshotCamera.Instance.TakeScreenshot();
                },
                1.5f);
            t1.StartTimer();
        }
        else
        {
            if (_winValue == 0)
            {
                var t1 = Timer.CreateTimer();
                t1.AddAction(
                    () =>
                    {
                        ScreenshotCamera.Instance.End = LoadNext;
                        ScreenshotCamera.Instance.TakeScreenshot();
                    }, 1.5f);
                t1.StartTimer();
            }
            else
            {
                UnblockBoys();
            }
        }

        // The throw's label is hidden 0.5 s later in every branch.
        var t = Timer.CreateTimer();
        t.AddAction(  () =>
        {
            WinLabels[_selectIndex].gameObject.SetActive(false);
        },
        0.5f);
        t.StartTimer();
    }

    /// <summary>
    /// Adds this round's coins to the bonus total and loads the second Christmas stage.
    /// </summary>
    private void LoadNext()
    {
        UserData.CoinsWonInBonusGame += _localWin;
        PreloaderLevelName.LoadFromServerOrCache("christmas", 2);
    }
}
