/*
 * Runs the final stage: after the server result unblocks the gifts, the chosen gift fades out and
 * a short frame sequence on the Santa object shows that gift's three sprites. A ComicsEventsQueue
 * run by a coroutine plays the frames in the order they are queued. The last frame's Start event
 * plays the win or lose feedback, shows the prize and starts the timers toward CompleteFade and
 * the return to the slot. The win is added to the bonus total only in LoadSlot.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using TMPro;

public class ChristmasStage3 : MonoBehaviour
{

    public GameObject[] Gifts;
    public ChristmasStage3Object[] Objects;
    public TextMeshProUGUI WinLabel;
    public GameObject SantaObject;
    public GameObject SantaOld;
    public GameObject Gold;

    /// <summary>
    /// Started in Start as a coroutine; OnHideComplete only queues events into it.
    /// </summary>
    private ComicsEventsQueue _framesQueue;

    /// <summary>
    /// The chosen gift, which selects the GiftsAnimations entry that supplies the sprite frames.
    /// </summary>
    public int GiftNumber;
    public MultiDimensionalSprite[] GiftsAnimations;

    private int _selectIndex;
    private int _winValue;
    private int[] _otherValues;

    private HashSet<int> _numbers = new HashSet<int>() { 0, 1, 2, 3, 4 };


    public GameObject TotalWin;
    public TextMeshProUGUI WinValue;

    public AudioClip BG;
    public AudioClip Win;
    public AudioClip Lose;

    // Use this for initialization
    void Start()
    {
        // Shows the coins carried over from earlier stages.
        WinValue.text = UserData.CoinsWonInBonusGame.ToString("N0",
                LocalizationSettings.CurrentLanguage.CultureInfo);

        GetComponent<AudioSource>().clip = BG;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();


        _framesQueue = new ComicsEventsQueue();
        StartCoroutine(_framesQueue.ProcessComicsQueue(true));

        _winValue = 0;

        _otherValues = new int[4];

        var requestEvent = new NetworkRequestEvent(true, "bonus/index");
        requestEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(requestEvent);
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    /// <summary>
    /// Called by a gift's press handler. It blocks every gift first so only one pick counts, then
    /// fades the chosen one out over 1 s and calls OnHideComplete on this object when done.
    /// </summary>
    public void HideGift(int number)
    {
        float fadeTime = 1;

        GiftNumber = number;

        foreach (var obj in Objects)
        {
            obj.CanSelect = false;
        }

        iTween.FadeTo(Gifts[number], iTween.Hash("alpha", 0f, 
            "time", fadeTime,
            "oncomplete", "OnHideComplete",
            "oncompletetarget", gameObject));
    }

    private void OnHideComplete()
    {
        float fadeTime = UnityEngine.Random.Range(0f, 1f), showTime = 0.5f, afterShowTime = 0.3f, afterShowTime2 = 1;

        // Santa fades in while the old figure fades out over the same 0.5 s.
        SantaObject.SetActive(true);
        iTween.FadeFrom(SantaObject, 0, showTime);
        iTween.FadeTo(SantaOld, 0, showTime);


        // Two frames with the gift's first and second sprites, then a last frame with the third,
        // so GiftsAnimations[GiftNumber].SIcon must hold at least three sprites.
        _framesQueue.AddEvent(new ComicsFrameEvent(showTime, afterShowTime, afterShowTime2, SantaObject, GiftsAnimations[GiftNumber].SIcon[0],
        new Vector3(0, 0, -1), new Vector3(1f, 1f, 1f)));
        _framesQueue.AddEvent(new ComicsFrameEvent(showTime, afterShowTime, afterShowTime2, SantaObject, GiftsAnimations[GiftNumber].SIcon[1],
        new Vector3(0, 0, -1), new Vector3(1f, 1f, 1f)));

        var lastEvent = new ComicsLastFrameEvent(showTime, SantaObject, GiftsAnimations[GiftNumber].SIcon[2],
            new Vector3(0, 0, -1), new Vector3(1f, 1f, 1f));


        // Handlers are added to lastEvent.Start in order: the win or lose feedback first, then the
        // prize label.
        if (_winValue > 0)
        {
            lastEvent.Start += () =>
            {
                Gold.SetActive(true);
                GetComponent<AudioSource>().PlayOneShot(Win);

            };
        }
        else
        {
            lastEvent.Start += () =>
            {
                GetComponent<AudioSource>().PlayOneShot(Lose);
            };
        }

        lastEvent.Start += () =>
        {
            WinLabel.text = "+" + _winValue.ToString("N0",
                         LocalizationSettings.CurrentLanguage.CultureInfo);

            // A zero win shows the localized "Collect" text instead of "+0".
            if (_winValue == 0)
            {
                WinLabel.font = FontsController.Instance.Fonts[FontsController.FontNumber];
                WinLabel.text =
                 (string)
                     BonusStageLocalizer.Instance.TextsNode[
                         LocalizationSettings.GetStringLanguage()
                     ]["Collect"];
            }

            WinLabel.gameObject.SetActive(true);

            var t = Timer.CreateTimer();
            t.AddAction(CompleteFade, 0.5f);
            t.StartTimer();
        };

        _framesQueue.AddEvent(lastEvent);
       

        // All gifts fade out while the sequence plays.
        foreach (var gift in Gifts)
        {
            iTween.FadeTo(gift, 0, showTime);
        }
    }

    /// <summary>
    /// The total shown is the carried coins plus this win; one second later a screenshot is taken
    /// and its End callback loads the slot.
    /// </summary>
    private void CompleteFade()
    {
        TotalWin.SetActive(true);
        WinValue.text = (UserData.CoinsWonInBonusGame + _winValue).ToString("N0",
                                         LocalizationSettings.CurrentLanguage.CultureInfo);

        var t1 = Timer.CreateTimer();
        t1.AddAction(
            () =>
            {
                ScreenshotCamera.Instance.End = LoadSlot;
                ScreenshotCamera.Instance.TakeScreenshot();
            },
        1);
        t1.StartTimer();
    }

    private void LoadSlot()
    {
        UserData.CoinsWonInBonusGame += _winValue;
        PreloaderLevelName.LoadFromServerOrCache("christmas", 0);
    }

    /// <summary>
    /// A null reply is reported and the gifts stay blocked; otherwise the bet-scaled win is stored
    /// before the gifts become selectable.
    /// </summary>
    private void ResultHandler(JSONNode result)
    {

        if (result == null)
        {
            ExceptionsHandler.BonusGameException("Christmas", 3);
            return;
        }

        _winValue = UserData.TotalBet * result["data"]["win"].AsInt;

        UnblockGifts();
    }

    private void BlockGifts()
    {
        foreach (var obj in Objects)
        {
            obj.CanSelect = false;
        }

        UnblockGifts();
    }

    private void UnblockGifts()
    {
        foreach (var obj in Objects)
        {
            obj.CanSelect = true;
        }
    }

}
