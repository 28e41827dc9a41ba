/*
 * Runs the first dinner bonus stage, where one server reply fixes the whole win and the first
 * click on an object reveals it. resultProcesser stores the bet-scaled win as the bonus total and
 * marks the stage ready. ObjectClicked ignores clicks before that point and after the first one,
 * then shows a working or broken machine. EndGame and ShowGirlEndGame are public entry points that
 * finish the stage and play the waitress arrival.
 */
using UnityEngine;
using SimpleJSON;
using TMPro;

public class DinnerBGStage1Root : MonoBehaviour
{
    public GameObject Girl;
    public TextMeshProUGUI totalWinFieldLabel;

    public Sprite[] GirlSprites;
    public int objectsFramerate = 8;


    public AudioClip BrokenMachine;
    public AudioClip WorkingMachine;

  
    private int _totalWin;

    private int _nextStep;

    private int _winThisStep;

    /// <summary>
    /// _once guards ObjectClicked and once separately guards EndGame, so each acts only the first
    /// time.
    /// </summary>
    private bool _once;

    private bool isInited;

    private bool once;



    // Use this for initialization
    void Start()
    {
        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.BonusGame;
        var requestEvent = new NetworkRequestEvent(true, "bonus/index");
        requestEvent.ResponceReseived += resultProcesser;
        NetworkRequests.GlobalNetQueue.AddEvent(requestEvent);

        totalWinFieldLabel.text = "0";
    }

    void resultProcesser(JSONNode requestResult)
    {
        if (requestResult == null)
        {
            ExceptionsHandler.BonusGameException("Dinner", 1);
            return;
        }

        isInited = true;
        // Assigns rather than adds; for example, a bet of 20 and a win of 5 set the bonus total to
        // 100.
        _totalWin = UserData.TotalBet*requestResult["data"]["win"].AsInt;

        UserData.CoinsWonInBonusGame = _totalWin;
    }

    public void ShowGirlEndGame()
    {
        Girl.SetActive(true);
        // The girl tweens in local space over 1.5 s, then WaitressCompleteMove on this object
        // plays her animation.
        iTween.MoveTo(Girl.gameObject, iTween.Hash("position", new Vector3(0, -92, -292), "time", 1.5f,
            "islocal", true, "easetype", "linear",
            "oncomplete", "WaitressCompleteMove"
            , "oncompletetarget", gameObject));
    }

    public void WaitressCompleteMove()
    {
        Debug.LogError("OnComplete");
        Girl.GetComponent<AnimationDrawer>().Play();
    }


    /// <summary>
    /// Later calls do nothing; the first takes a screenshot after 2 s, and its End callback returns
    /// to the slot.
    /// </summary>
    public void EndGame()
    {
        if (!once)
        {
            DebugConsole.Log("game ended");
            once = true;

            var t1 = Timer.CreateTimer();
            t1.AddAction(
                () =>
                {
                    ScreenshotCamera.Instance.End = LoadSlot;
                    ScreenshotCamera.Instance.TakeScreenshot();
                }, 2);
            t1.StartTimer();

        }
    }

    public void LoadSlot()
    {
		PreloaderLevelName.LoadFromServerOrCache("dinner",0);
    }



    /// <summary>
    /// Clicks before the reply arrives are dropped without setting _once, so the player can click
    /// again once the stage is ready.
    /// </summary>
    public void ObjectClicked(GameObject DiskMachineObject, GameObject DiskMachineSmoke, GameObject Notes)
    {
        if (!isInited)
        {
            return;
        }

        if (!_once)
        {
            totalWinFieldLabel.text = _totalWin.ToString("N0",
                                LocalizationSettings.CurrentLanguage.CultureInfo);

            DebugConsole.Log("Object clicked");

                // A zero win plays the broken machine; any other win plays the working one and
                // writes the amount on the machine's first child label.
                if (_totalWin == 0)
                {
                    DiskMachineObject.GetComponent<DinnerBonusGameObject>().LoadMachineLoose();
                    GetComponent<AudioSource>().PlayOneShot(BrokenMachine);
                }
                else
                {
                    DiskMachineObject.GetComponent<DinnerBonusGameObject>().LoadMachineWin();
                    GetComponent<AudioSource>().PlayOneShot(WorkingMachine);
                    DiskMachineObject.transform.GetChild(0).gameObject
                        .GetComponent<UILabel>()
                        .text = _totalWin.ToString("N0",
                                LocalizationSettings.CurrentLanguage.CultureInfo);
                    DiskMachineObject.transform.GetChild(0).gameObject.SetActive(true);
                }

            _once = true;
        }


    }


    // Update is called once per frame
    void Update()
    {


    }
}
