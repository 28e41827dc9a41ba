using UnityEngine;
using TMPro;

public class PatrickStage1 : MonoBehaviour
{
    public Sprite[] LeprekonStart;
    public Sprite[] LeprekonIdle;
    public Sprite[] LeprekonTricks;
    public AnimationDrawer Leprekon;
    public LeprekonState LeprekonState;
    public LeprekonState LeprekonNextState;
    public PatrickItemsContainer[] Items;
    public PatrickGoldCloverPanel GoldCloverPanelPrefab;
    public TextMeshProUGUI[] CloverLabels;
    public TextMeshProUGUI[] GoldPanelLabels;
    public TextMeshProUGUI Choose;
    public TextMeshProUGUI Picks;
    public TextMeshProUGUI Multiplier;
    public TextMeshProUGUI TotalWin;
    public PatrickStage1Object[] CloversButtons;
    public GUIAnimationDrawer MultiplierGlow;
    public GUIAnimationDrawer PicksGlow;
    public GUIAnimationDrawer WinningGlow;
    public GameObject DarkBG;

    public AudioClip BackSound;
    public AudioClip PatrickStartSound;
    public AudioClip CauldronSound;
    public AudioClip PickSound;
    public AudioClip PickShowChooseOne;
    public AudioClip WinningSound;
    public AudioClip PickWithDouble;

    private int _currentNumber;
    public static int CurrentWin;
    public static int CurrentMultiplier;
    public static int AdditionalMultiplier;
    private int _picks;
    private int _totalWin;

    private void Start ()
    {
        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.BonusGame;
        LeprekonNextState = LeprekonState.Idle;
        GetComponent<AudioSource>().PlayOneShot(PatrickStartSound);
        Leprekon.enabled = true;

        MultiplierGlow.EndAction += () =>
        {
            MultiplierGlow.gameObject.SetActive(false);
            MultiplierGlow.mIndex = 0;
            MultiplierGlow.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = MultiplierGlow.frames[0];
        };

        PicksGlow.EndAction += () =>
        {
            PicksGlow.gameObject.SetActive(false);
            PicksGlow.mIndex = 0;
            PicksGlow.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = PicksGlow.frames[0];
        };

        WinningGlow.EndAction += () =>
        {
            WinningGlow.gameObject.SetActive(false);
            WinningGlow.mIndex = 0;
            WinningGlow.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = WinningGlow.frames[0];
        };
    }
	
	private void Update ()
    {
	    if (Leprekon.mIndex == Leprekon.frames.Length - 1)
        {
            if (LeprekonNextState != LeprekonState)
            {
                switch (LeprekonNextState)
                {
                    case LeprekonState.Start:
                    {
#if DEBUG_MODE
                        DebugConsole.Log("Start");
#endif
                        Leprekon.frames = LeprekonStart;
                        Leprekon.mIndex = 0;
                        Leprekon.framerate = 24;
                        break;
                    }

                    case LeprekonState.Idle:
                    {
#if DEBUG_MODE
                        DebugConsole.Log("Idle");
#endif
                        Leprekon.frames = LeprekonIdle;
                        Leprekon.mIndex = 0;
                        Leprekon.framerate = 18;
                        break;
                    }

                    case LeprekonState.Tricks:
                    {
#if DEBUG_MODE
                        DebugConsole.Log("Tricks");
#endif
                        Leprekon.frames = LeprekonTricks;
                        Leprekon.mIndex = 0;
                        Leprekon.framerate = 24;
                        break;
                    }

                    default:
                    {
                        break;
                    }
                }

                LeprekonState = LeprekonNextState;
            }
            else
            {
                Leprekon.mIndex = 0;
            }
        }
	}

    public void SelectItem(int number)
    {
#if DEBUG_MODE
        DebugConsole.Log(number.ToString(), "blue");
#endif
        _currentNumber = number;
        var request = new NetworkRequestEvent(true, "bonus/index");
        request.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(request);
        BlockButtons();
    }

    private void ResultHandler(SimpleJSON.JSONNode result)
    {
        if (ReferenceEquals(result, null))
        {
            ExceptionsHandler.BonusGameException("Patrick", 1);
            return;
        }

        DebugConsole.LogWarning(result);
        CurrentWin = result["data"]["win"].AsInt;
        AdditionalMultiplier = result["data"]["additional_multiplier"].AsInt;
        _totalWin = result["data"]["user_status"]["games"]["patrick"]["balance"].AsInt;
        CurrentMultiplier = result["data"]["user_status"]["games"]["patrick"]["multiplier"].AsInt;
        _picks = result["data"]["user_status"]["games"]["patrick"]["picks"].AsInt;
        Picks.text = _picks.ToString();
        PicksGlow.gameObject.SetActive(true);
        PicksGlow.Play();
        DebugConsole.LogError(result["data"]["shamrock_name"].ToString());
        var cloverType = result["data"]["shamrock_name"].ToString();

        UnityEngine.Debug.LogError("Shamrock name = " + cloverType);

        switch (cloverType)
        {
            case "\"default\"":
            {
                RotateClover();
                break;
            }

            case "\"golden\"":
            {
                ToGoldClover();
                break;
            }

            case "\"multiplier\"":
            {
                HideClover();
                Picks.text = (_picks - 1).ToString();
                break;
            }

            default:
            {
                break;
            }
        }
    }

    private void BlockButtons()
    {
        foreach (var button in CloversButtons)
        {
            button.CanSelect = false;
        }
    }

    private void UnblockButtons()
    {
        foreach (var button in CloversButtons)
        {
            if (!button.Selected)
            {
                button.CanSelect = true;
            }
        }
    }

    private void RotateClover()
    {
        GetComponent<AudioSource>().PlayOneShot(CurrentMultiplier <= 1 ? PickSound : PickWithDouble);
        Items[_currentNumber].Clover.EndEvent += () =>
        {
            UnityEngine.Debug.LogError("EndEvent");
            var color = Items[_currentNumber].Clover.GetComponent<SpriteRenderer>().color;
		    color.a = 0f;
		    iTween.ColorTo(Items[_currentNumber].Clover.gameObject, iTween.Hash("color", color, "time", 0.3f, "easetype", "linear"));
            Items[_currentNumber].CloverGray.SetActive(true);
            iTween.FadeFrom(Items[_currentNumber].CloverGray, iTween.Hash("amount", 0, "time", 0.3f, "easetype", "linear"));
            CloverLabels[_currentNumber].text = (CurrentWin/CurrentMultiplier).ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
            if (CurrentMultiplier == 1)
            {
                GetComponent<AudioSource>().PlayOneShot(WinningSound);
            }

            TotalWin.text = _totalWin.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
            WinningGlow.gameObject.SetActive(true);
            WinningGlow.Play();
            CloverLabels[_currentNumber].gameObject.SetActive(true);
            var timer = Timer.CreateTimer("Timer");
            timer.AddAction(ShowTrueWinValue, 0.5f);
            timer.StartTimer();
        };
        Items[_currentNumber].Clover.framerate = 24;
        Items[_currentNumber].Clover.Play();
    }

    private void ShowTrueWinValue()
    {
        CloverLabels[_currentNumber].text = CurrentWin.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
        if (CurrentMultiplier > 1)
        {
            Items[_currentNumber].Glow.Play();
        }

        if (_picks > 0)
        {
            UnblockButtons();
        }
        else
        {
            var timer = Timer.CreateTimer("Timer");
            timer.AddAction(EndGame, 1.5f);
            timer.StartTimer();
        }
    }

    private void ToGoldClover()
    {
        GetComponent<AudioSource>().PlayOneShot(PickShowChooseOne);
        Items[_currentNumber].Clover.EndEvent += () =>
        {
            Items[_currentNumber].Clover.GetComponent<SpriteRenderer>().color = Color.white;
            GoldCloverShow();
        };
        Items[_currentNumber].Clover.framerate = 24;
        Items[_currentNumber].Clover.Play();
    }

    private void GoldCloverShow()
    {
        var timer = Timer.CreateTimer("Timer");
        timer.AddAction(GoldCloverShowInvoke, 0.5f);
        timer.StartTimer();
    }

    private void GoldCloverShowInvoke()
    {
        var panel = Instantiate(GoldCloverPanelPrefab);
        var root = GameObject.Find("Root");
        if (panel != null)
        {
            panel.gameObject.transform.parent = root.gameObject.transform;
            panel.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        DarkBG.SetActive(true);
    }

    public void GoldCloverHide()
    {
        CloverLabels[_currentNumber].text = CurrentWin.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
        TotalWin.text = _totalWin.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
        GetComponent<AudioSource>().PlayOneShot(WinningSound);
        WinningGlow.gameObject.SetActive(true);
        CloverLabels[_currentNumber].gameObject.SetActive(true);
        DarkBG.SetActive(false);

        if (_picks > 0)
        {
            UnblockButtons();
        }
        else
        {
            var timer = Timer.CreateTimer("Timer");
            timer.AddAction(() =>
            {
                ScreenshotCamera.Instance.End = EndGame;
                ScreenshotCamera.Instance.TakeScreenshot();
            }, 1.5f);
            timer.StartTimer();
        }
    }

    private void HideClover()
    {
        GetComponent<AudioSource>().PlayOneShot(CauldronSound);
        var time = 0.3f;
        iTween.ScaleTo(Items[_currentNumber].Clover.gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f),
            "time", time, "easetype", "linear", "oncomplete", "ShowCauldron", "oncompletetarget", gameObject));
    }

    private void ShowCauldron()
    {
        var time = 0.3f;
        Items[_currentNumber].Cauldron.gameObject.SetActive(true);
        iTween.ScaleFrom(Items[_currentNumber].Cauldron.gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", time,
            "easetype", "linear", 
            "oncomplete", "ShowCauldronComplete", "oncompletetarget", gameObject));
    }

    private void ShowCauldronComplete()
    {
        CloverLabels[_currentNumber].gameObject.SetActive(true);
        CloverLabels[_currentNumber].font = FontsController.Instance.Fonts[FontsController.FontNumber];
        CloverLabels[_currentNumber].text = (string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Pick1"];

        Multiplier.text = CurrentMultiplier.ToString();
        MultiplierGlow.gameObject.SetActive(true);
        MultiplierGlow.Play();
        Picks.text = _picks.ToString();
        PicksGlow.gameObject.SetActive(true);
        PicksGlow.Play();

        UnblockButtons();
    }

    private void EndGame()
    {
        UserData.CoinsWonInBonusGame = _totalWin;
        PreloaderLevelName.LoadFromServerOrCache("patrick", 0, false, true, false);
    }
}
