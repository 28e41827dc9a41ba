/*
 * Runs a multi-pick bonus round over six clickable props. Each click calls SelectItem, which locks
 * every prop, stops the blinking and sends a server request. ResultHandler adds coins times the
 * total bet to the running win and accumulates a level. That level drives the lovers sprite and a
 * tweened progress slider, and the remaining-picks hint counts down. StartAnimate then plays the
 * chosen prop's animation and sound. After 2 s it either unlocks the unpicked props, or, when the
 * server reports no further step, it stores the final bonus total and, after a delay, takes a
 * screenshot and reloads the level.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using SimpleJSON;
using TMPro;

public class ValentineStage1 : MonoBehaviour
{
    public ValentineStage1Object[] Buttons;

    public Slider Slider;
    public Text[] Win;
    public GameObject TotalWin;
    public TextMeshProUGUI Multiplier;
    public GameObject Instruction;
    public TextMeshProUGUI InstructionText;
    public AnimationDrawer ProgressAnimation;
    public SpriteRenderer Lovers;
    public Sprite[] LoversStates;
    public GameObject LoversOnTheMoon;
    public AnimationDrawer Hearts;
    public AnimationDrawer Salute;
    public GameObject Owl1;
    public GameObject Owl2;
    public GameObject OwlAnimation;
    public GameObject Box;
    public GameObject Candy;
    public AnimationDrawer BoxAnimation;
    public AnimationDrawer CandyAnimation;
    public GameObject Candle;
    public AnimationDrawer CandleAnimation;
    public GameObject Swans;
    public AnimationDrawer SwansAnimation;
    public GameObject Stemware;
    public AnimationDrawer StemwareAnimation;
    public GameObject Bush;
    public GameObject BushAnimation;

    /// <summary>
    /// _multiplier is the coin count for the latest pick, _totalWin is the running sum of coins
    /// times the total bet, and _finalMultiplier scales that sum once the round ends.
    /// </summary>
    private int _multiplier;
    private int _finalMultiplier;
    private int _totalWin;
    /// <summary>
    /// _levelInc is the level accumulated over all picks and _oldLevel is its value before the
    /// latest pick; both feed the progress tween at 100 units per level.
    /// </summary>
    private int _levelInc;
    private int _oldLevel;
    private int _selectedNumber;
    /// <summary>
    /// Set from the server's availability flag; false ends the round after the current animation.
    /// </summary>
    private bool _nextStepAvaliable = true;

    /// <summary>
    /// Remaining picks shown in the hint text, decremented once per answered pick.
    /// </summary>
    private int _step = 3;

    public AudioClip BGSound;
    public AudioClip SaluteSound;
    public AudioClip OwlsSound;
    public AudioClip BoxSound;
    public AudioClip CandleSound;
    public AudioClip SwansSound;
    public AudioClip StemwareSound;
    public AudioClip BushSound;
    public AudioClip EnergyUp;


    void Start()
    {
        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.BonusGame;

        // The localizer invokes this static callback, so the hint uses whatever _step holds at
        // that moment. EndGame clears it again.
        BonusStageLocalizer.OnStart = () =>
        {
            InstructionText.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            InstructionText.text = ((string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Hint1a"]) + _step.ToString() + ((string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Hint1b"]);
        };

        // At the end of its frames, the progress animation is hidden and rewound to frame 0 so the
        // next pick replays it from the start.
        ProgressAnimation.EndEvent += () =>
        {
            ProgressAnimation.gameObject.SetActive(false);
            ProgressAnimation.mIndex = 0;
            ProgressAnimation.gameObject.GetComponent<SpriteRenderer>().sprite = ProgressAnimation.frames[0];
        };

        Multiplier.text = "0";
    }

    void Update()
    {
        // While it plays, the progress animation is cut off at a frame index fixed for each
        // accumulated level from 1 to 4. For level 0 or above 4 no case matches, and it runs on
        // until its EndEvent.
        switch(_levelInc)
        {
            case 1:
                if (ProgressAnimation.mIndex == 35)
                {
                    ProgressAnimation.gameObject.SetActive(false);
                    ProgressAnimation.mIndex = 0;
                    ProgressAnimation.gameObject.GetComponent<SpriteRenderer>().sprite = ProgressAnimation.frames[0];
                }
                break;
            case 2:
                if (ProgressAnimation.mIndex == 43)
                {
                    ProgressAnimation.gameObject.SetActive(false);
                    ProgressAnimation.mIndex = 0;
                    ProgressAnimation.gameObject.GetComponent<SpriteRenderer>().sprite = ProgressAnimation.frames[0];
                }
                break;
            case 3:
                if (ProgressAnimation.mIndex == 53)
                {
                    ProgressAnimation.gameObject.SetActive(false);
                    ProgressAnimation.mIndex = 0;
                    ProgressAnimation.gameObject.GetComponent<SpriteRenderer>().sprite = ProgressAnimation.frames[0];
                }
                break;
            case 4:
                if (ProgressAnimation.mIndex == 62)
                {
                    ProgressAnimation.gameObject.SetActive(false);
                    ProgressAnimation.mIndex = 0;
                    ProgressAnimation.gameObject.GetComponent<SpriteRenderer>().sprite = ProgressAnimation.frames[0];
                }
                break;
            default: break;
        }
    }

    public void SelectItem(int number)
    {
        // The request goes out first; buttons and blinking are then switched off so that no second
        // pick can start while this one is pending.
        NetworkRequestEvent networkEvent = new NetworkRequestEvent(true, "bonus/index");
        networkEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(networkEvent);

        DeactivateButtons();
        DeactivateBlink();

        // Stored for ResultHandler and StartAnimate, which treat it as one-based.
        _selectedNumber = number;
    }

    private void ResultHandler(JSONNode result)
    {
        // A null reply is passed to ExceptionsHandler, and the buttons stay locked.
        if (result == null)
            ExceptionsHandler.BonusGameException("Valentine", 1);
        else
        {
            _multiplier = result["data"]["coins"].AsInt;

            // Example: a total bet of 10 and 5 coins adds 50 to the running win and writes 50
            // under the picked prop.
            _totalWin += (_multiplier * UserData.TotalBet);
            Multiplier.text = _totalWin.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);

            // The previous level is kept before level_inc is added so the slider can tween from
            // the old value to the new one.
            _oldLevel = _levelInc;
            // Prop numbers start at 1, so Win needs an entry at Number - 1 for every button.
            Win[(_selectedNumber - 1)].gameObject.SetActive(true);
            Win[(_selectedNumber - 1)].text = (UserData.TotalBet * _multiplier).ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            _levelInc += result["data"]["level_inc"].AsInt;

            // The availability flag and the end multiplier come from the user status nested in the
            // same reply.
            _nextStepAvaliable = result["data"]["user_status"]["games"]["valentin"]["available"].AsBool;
            _finalMultiplier = result["data"]["user_status"]["games"]["valentin"]["multiplier"].AsInt;

            _step--;
            InstructionText.text = ((string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Hint1a"]) + _step.ToString() + ((string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Hint1b"]);

            StartAnimate();
        }            
    }

    private void ActivateButtons()
    {
        foreach (var bt in Buttons)
        {
            // Already picked props stay disabled, so each prop can be picked only once.
            if (!bt.Selected)
                bt.CanSelect = true;
        }
    }

    private void DeactivateButtons()
    {
        foreach (var bt in Buttons)
        {
            bt.CanSelect = false;
        }
    }

    private void StartAnimate()
    {
        // Levels 0–1, 2–4 and 5 select the three lovers sprites; any other level keeps the current
        // sprite.
        switch (_levelInc)
        {
            case 0:
            case 1:
                Lovers.sprite = LoversStates[0];
                break;
            case 2:
            case 3:
            case 4:
                Lovers.sprite = LoversStates[1];
                break;
            case 5:
                Lovers.sprite = LoversStates[2];
                break;
            default:
                break;
        }

        // Each level is 100 tween units. For example, going from level 2 to 3 tweens 200 to 300
        // over half a second.
        ChangeBalance(_oldLevel * 100, _levelInc * 100, 0.5f);

        ProgressAnimation.gameObject.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(EnergyUp);
        // The index and sprite are reset here so every pick starts the animation from frame 0,
        // wherever Update last stopped it.
        ProgressAnimation.mIndex = 0;
        ProgressAnimation.gameObject.GetComponent<SpriteRenderer>().sprite = ProgressAnimation.frames[0];
        ProgressAnimation.Play();

        // Each case shows and plays the animated version of the picked prop with a one-shot sound,
        // hiding the static sprites in most cases. A number outside 1–6 plays nothing.
        switch (_selectedNumber)
        {
            case 1:
                Owl1.SetActive(false);
                Owl2.SetActive(false);
                OwlAnimation.gameObject.SetActive(true);
                OwlAnimation.GetComponent<AnimationDrawer>().Play();
                GetComponent<AudioSource>().PlayOneShot(OwlsSound);
                break;
            case 2:
                Candy.SetActive(false);
                Box.SetActive(false);
                CandyAnimation.gameObject.SetActive(true);
                CandyAnimation.Play();
                BoxAnimation.gameObject.SetActive(true);
                BoxAnimation.Play();

                GetComponent<AudioSource>().PlayOneShot(BoxSound);
                break;
            case 3:
                CandleAnimation.gameObject.SetActive(true);
                CandleAnimation.Play();
                GetComponent<AudioSource>().PlayOneShot(CandleSound);
                break;
            case 4:
                Swans.SetActive(false);
                SwansAnimation.gameObject.GetComponent<SpriteRenderer>().sprite = SwansAnimation.frames[0];
                SwansAnimation.mIndex = 0;
                SwansAnimation.gameObject.SetActive(true);
                SwansAnimation.Play();
                GetComponent<AudioSource>().PlayOneShot(SwansSound);
                break;
            case 5:
                Stemware.SetActive(false);
                StemwareAnimation.gameObject.SetActive(true);
                StemwareAnimation.Play();
                GetComponent<AudioSource>().PlayOneShot(StemwareSound);
                break;
            case 6:
                Bush.SetActive(false);
                BushAnimation.gameObject.SetActive(true);
                BushAnimation.GetComponent<AnimationDrawer>().Play();
                GetComponent<AudioSource>().PlayOneShot(BushSound);
                break;
            default:
                break;
        }

        if(!_nextStepAvaliable)
        {
            // Example: a running win of 120 with a final multiplier of 2 stores 240 as the bonus
            // total, while the label keeps showing 120.
            UserData.CoinsWonInBonusGame = _totalWin * _finalMultiplier;
            Multiplier.text = _totalWin.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);

            // A multiplier of 10 gets the celebration. The win and instruction panels are hidden,
            // the moon, hearts and salute are shown, and the screenshot waits 7.5 s instead of 4
            // s.
            if (_finalMultiplier == 10)
            {
                TotalWin.gameObject.SetActive(false);
                Instruction.gameObject.SetActive(false);
                LoversOnTheMoon.SetActive(true);
                Hearts.gameObject.SetActive(true);
                Salute.gameObject.SetActive(true);
                Salute.gameObject.GetComponent<AnimationDrawer>().enabled = true;
                GetComponent<AudioSource>().PlayOneShot(SaluteSound);

                Timer timer1 = Timer.CreateTimer("Timer");
                timer1.AddAction(
                    delegate()
                    {
                        ScreenshotCamera.Instance.End = EndGame;
                        ScreenshotCamera.Instance.TakeScreenshot();
                    }, 7.5f);
                timer1.StartTimer();
            }
            else
            {
                Timer timer1 = Timer.CreateTimer("Timer");
                timer1.AddAction(
                    delegate()
                    {
                        ScreenshotCamera.Instance.End = EndGame;
                        ScreenshotCamera.Instance.TakeScreenshot();
                    }, 4f);
                timer1.StartTimer();
            }
        }
        else
        {
            Timer timer1 = Timer.CreateTimer("Timer");
            // When the round continues, the unpicked props become clickable and blink again after
            // 2 s.
            timer1.AddAction(delegate() { Continue(); }, 2f);
            timer1.StartTimer();
        }
    }

    private void EndGame()
    {
        // The static localizer callback is cleared so it no longer refers to this stage's hint
        // text once the level changes.
        BonusStageLocalizer.OnStart = null;
        PreloaderLevelName.LoadFromServerOrCache("valentine", 0);
    }

    private void ChangeBalance(int from, int to, float time)
    {
        // iTween calls UpdateProgressBar by its name string on each step, so renaming that method
        // breaks the slider update.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", from, "to", to, "time", time, "easetype", "linear", "onupdate", "UpdateProgressBar", "oncompletetarget", this.gameObject));
    }

    private void UpdateProgressBar(int newScore)
    {
        // Maps tween units to the slider: 500 (level 5) gives 1.0, and 200 gives 0.4.
        Slider.value = (((float)newScore) * 0.2f) / 100.0f;
    }

    private void Continue()
    {
        ActivateButtons();
        ActivateBlink();
    }

    private void ActivateBlink()
    {
        // Buttons is indexed from 0 and tied to fixed props: 0 owls, 1 box and candy, 2 candle, 3
        // swans, 4 stemware, 5 bush. It must hold at least six entries.
        if (!Buttons[0].Selected)
        {
            Owl1.GetComponent<SpriteBlink>().BlinkActive = true;
            Owl2.GetComponent<SpriteBlink>().BlinkActive = true;
        }

        if (!Buttons[1].Selected)
        {
            Box.GetComponent<SpriteBlink>().BlinkActive = true;
            Candy.GetComponent<SpriteBlink>().BlinkActive = true;
        }

        if (!Buttons[2].Selected)
        {
            Candle.GetComponent<SpriteBlink>().BlinkActive = true;
        }

        if (!Buttons[3].Selected)
        {
            Swans.GetComponent<SpriteBlink>().BlinkActive = true;
        }

        if (!Buttons[4].Selected)
        {
            Stemware.GetComponent<SpriteBlink>().BlinkActive = true;
        }

        if (!Buttons[5].Selected)
        {
            Bush.GetComponent<SpriteBlink>().BlinkActive = true;
        }
    }

    private void DeactivateBlink()
    {
        // Every prop stops blinking, whether or not it was picked.
        Owl1.GetComponent<SpriteBlink>().BlinkActive = false;
        Owl2.GetComponent<SpriteBlink>().BlinkActive = false;
        Box.GetComponent<SpriteBlink>().BlinkActive = false;
        Candy.GetComponent<SpriteBlink>().BlinkActive = false;
        Candle.GetComponent<SpriteBlink>().BlinkActive = false;
        Swans.GetComponent<SpriteBlink>().BlinkActive = false;
        Stemware.GetComponent<SpriteBlink>().BlinkActive = false;
        Bush.GetComponent<SpriteBlink>().BlinkActive = false;
    }
}
