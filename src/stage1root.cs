/*
 * Drives a pick-a-statue bonus stage against the server. Each "bonus/index" reply is handled by
 * resultProcesser, which stores which icon the next click reveals, its win, and whether the game
 * goes on. objectClicked spends that prepared result on the clicked object, adds the win to the
 * total and asks for the next reply. A locked flag lets only one click through until
 * receiveAnimationEnd clears it. When next_step is 1, GameOver animates the statues that showed
 * the final icon. It then stores the total in UserData.CoinsWonInBonusGame and, after a
 * screenshot, loads "odissey" with argument 2.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using TMPro;


public class stage1root : MonoBehaviour
{

    public MultiDimensionalSprite[] ChoiceOptions;
    public MultiDimensionalSprite[] StatueAnimations;
    public TextMeshProUGUI totalWinFieldLabel;

    private int totalWin;
    private int nextStep;
    private int winThisStep;
    private int nextToOpen;
    private int finalValue;
    private bool gameOver;
    private bool inited;
    public int objectsFramerate = 10;

    /// <summary>
    /// Per-icon open counts from the last reply, compared with the next one to find which icon was
    /// just opened.
    /// </summary>
    private int[] openedIcons = new int[3];

    /// <summary>
    /// Clicks start locked; the first server reply unlocks them, and after each click
    /// receiveAnimationEnd does.
    /// </summary>
    private bool locked = true;

    /// <summary>
    /// Maps each clicked statue to the icon index it revealed, so GameOver can pick out the statues
    /// that match the final icon.
    /// </summary>
    Dictionary<GameObject, int> history = new Dictionary<GameObject, int>();

    public void objectClicked(GameObject objectThatWasClicked, GameObject clickedLabel, GameObject statue)
    {
        if (!inited)
        {
            return;
        }
        if (!locked)
        {
            locked = true;

            if (gameOver)
            {
                return;
            }
            // A non-empty frame list means this object was already opened, so the click is ignored
            // and the lock is released again.
            if (objectThatWasClicked.GetComponent<UI2DSpriteAnimation>().frames.Length > 0)
            {
                locked = false;
                return;
            }
            objectThatWasClicked.GetComponent<UI2DSpriteAnimation>().frames = ChoiceOptions[nextToOpen].SIcon;
            objectThatWasClicked.GetComponent<UIAnimationStopAtFrame>().enabled = true;
            objectThatWasClicked.GetComponent<UI2DSpriteAnimation>().enabled = true;
            objectThatWasClicked.GetComponent<UI2DSpriteAnimation>().Framerate = objectsFramerate;
            clickedLabel.SetActive(true);
            clickedLabel.GetComponent<UILabel>().text = winThisStep.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
            clickedLabel.GetComponent<TweenScale>().enabled = true;
            totalWin += winThisStep;
            totalWinFieldLabel.text = totalWin.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
            // Dictionary.Add throws if the same statue is recorded twice.
            history.Add(statue, nextToOpen);
            statue.GetComponent<UI2DSpriteAnimation>().frames = StatueAnimations[1].SIcon;
            statue.GetComponent<UI2DSpriteAnimation>().Framerate = 10;
            statue.GetComponent<UI2DSpriteAnimation>().Play();

            // nextStep comes from the previous reply, so the click that reveals the final icon
            // ends the game without another request.
            if (nextStep == 1)
            {
                finalValue = nextToOpen;
                GameOver();
                return;
            }

            NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(
                true,
                "bonus/index"
                );
            networkRequestEvent.ResponceReseived += resultProcesser;
            NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
        }
    }

    private void GameOver()
    {
        gameOver = true;
        locked = true;
        foreach (var res in history)
        {
            if (res.Value == finalValue)
            {
                // Resetting mUpdate and mIndex makes the new statue animation start from its first
                // frame.
                res.Key.GetComponent<UI2DSpriteAnimation>().mUpdate = 0;
                res.Key.GetComponent<UI2DSpriteAnimation>().mIndex = 0;
                res.Key.GetComponent<UI2DSpriteAnimation>().frames = StatueAnimations[0].SIcon;
                res.Key.GetComponent<UI2DSpriteAnimation>().Framerate = 10;
                res.Key.GetComponent<UI2DSpriteAnimation>().Play();
            }
        }
        // Overwrites the stored bonus coins with this stage's running total rather than adding to
        // it.
        UserData.CoinsWonInBonusGame = totalWin;
        DebugConsole.Log("First stage is over!");
        Timer timer = Timer.CreateTimer();
        timer.AddAction(delegate
                            {
                                ScreenshotCamera.Instance.End = delayedLoad;
                                ScreenshotCamera.Instance.TakeScreenshot();
                            }, 4f);
        timer.StartTimer();

    }

    public void delayedLoad()
    {
        PreloaderLevelName.LoadFromServerOrCache("odissey", 2);
    }
    

    public void receiveAnimationEnd()
    {
        locked = false;
    }

    private void UnlockClicks()
    {
        if (nextStep == 0)
        {
            locked = false;
        }

    }

    private void resultProcesser(JSONNode requestResult)
    {
        if (requestResult == null)
        {
            ExceptionsHandler.BonusGameException("Odissey", 1);
            return;
        }
        Debug.LogError(requestResult);
        int[] newStates = new int[3];
        int[,] newOptions = new int[3, 3];
        for (int i = 0; i < 3; i++)
        {
            // For example, counts 1, 0, 0 followed by 1, 1, 0 set nextToOpen to 1. If several
            // counts rise, the last one wins; if none rise, the previous value stays.
            newStates[i] = requestResult["data"]["user_status"]["games"]["match"]["opened"][(i + 1).ToString()].AsInt;
            if(newStates[i] > openedIcons[i])
            {
                nextToOpen = i;
                DebugConsole.LogError("Next to open: "+(i+1));
            }
        }
        // The server win is a bet multiple, for example 4 times TotalBet 25 gives 100 coins for
        // the next click.
        winThisStep = UserData.TotalBet * requestResult["data"]["win"].AsInt;

        openedIcons = newStates;
        nextStep = requestResult["data"]["user_status"]["games"]["match"]["next_step"].AsInt;
        // Only the first reply unlocks clicks; later replies leave the lock to
        // receiveAnimationEnd.
        if (!inited)
        {
            locked = false;
            inited = true;
        }



    }

    // Use this for initialization
    void Start()
    {
        // Remembers the earlier state before switching to the bonus state.
        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.BonusGame;
        NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(
            true,
            "bonus/index"
            );
        networkRequestEvent.ResponceReseived += resultProcesser;
        NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
        totalWinFieldLabel.text = "0";
    }
}
