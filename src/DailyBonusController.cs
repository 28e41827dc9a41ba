/*
 * Runs the daily bonus wheel scene: a free wheel, then after Collect a paid x3 wheel, with a
 * single paid wheel as an alternative. A spin starts an iTween wind-up and sends a server request.
 * Update keeps the wheel turning until the rotate time has passed and the response has arrived.
 * ResultProcesser picks the target sector angle, and StopWheel eases onto it before
 * StopWheelComplete shows panels and counters. Static fields keep the server's bonus state beyond
 * this component's lifetime, and TimerTick refreshes the free-spin countdown every second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DailyBonusController : MonoBehaviour {
    public static DailyBonusController Instance;

    /// <summary>
    /// Holds the server's daily bonus state as of the last response; these fields are static, so a
    /// new scene instance starts from them.
    /// </summary>
    public static int Time;
    public static DateTime OurTime;
    /// <summary>
    /// Seconds until the next free spin, as received at OurTime; TimerTick subtracts the time
    /// elapsed since then.
    /// </summary>
    public static int TimeLeft;
    public static int Multiplier;
    /// <summary>
    /// Set from a paid purchase response; when true, ResultProcesser credits only the wheel win.
    /// </summary>
    public static bool Paid;
    /// <summary>
    /// A zero-based index into Days and Strips, because ResultProcesser stores the server's
    /// consecutive number minus one.
    /// </summary>
    public static int DayNumber;
    public static bool IsNew;
    public TextMeshProUGUI FreeSpinTimer;

    public GameObject DailyBonusPanel;
    public GameObject WinPanel;
    public GameObject TrippleWinBanner;
    public Image[] Days;
    public GameObject[] Strips;

    public Sprite CurrentDayImage;
    public Sprite DayImage;

    public TextMeshProUGUI MegaBonus;
    public TextMeshProUGUI FriendsBonus;
    public TextMeshProUGUI ReturnBonus;
    public TextMeshProUGUI TotalBonus;

    public Wheel Wheel;
    public Wheel PaidWheel;
    public Wheel PaidWheelX3;
    public Wheel CurrentWheel;

    public TextMeshProUGUI PaidSpinPrice;
    public TextMeshProUGUI PaidSpinX3Price;
    public TextMeshProUGUI PaidSpinX3PointerPrice;

    public GameObject FreeTimer;
    public GameObject WheelBG;
    public GameObject PaidWheelBG;
    public GameObject PaidWheelBGX3;

    public GameObject CloseButton;
    public Button CollectButton;

    public GameObject CanvasGui;
    public GameObject DarkBGCanvas;
    public ParticleSystemController CoinsAnim;

    public GraphicRaycaster Raycaster;

    public HingeJoint2D[] Pointers;
    public Button SelectPaidWheelSpinButton;

    public AudioClip PointerSound;
    public AudioClip PanelsSound;
    public AudioClip WheelStartSound;
    public AudioClip WheelSound;
    public AudioClip WheelStopSound;
    public AudioClip SectorWinSound;
    public AudioClip Digits;
    public AudioClip Coins;

    /// <summary>
    /// Seconds of constant-speed spinning since the wind-up tween finished; spinning lasts at least
    /// _rotateTime.
    /// </summary>
    private float _rotateTimer;
    private float _rotationStarted;
    private bool _isStarted;
    private bool _isAccelerated;
    /// <summary>
    /// Set by ResultProcesser; until it is true the wheel keeps spinning past _rotateTime.
    /// </summary>
    private bool _isResponced;
    /// <summary>
    /// Set once both time and response are in; Update then turns the wheel into the stop window
    /// before calling StopWheel.
    /// </summary>
    private bool _isStopped;
    private bool _isAngleLimitSet;

    private float _targetAngle;
    private int _targetIndex;
    private int _win;
    private int _consecutiveWin;
    private int _friendsWin;
    private int _totalWin;
    /// <summary>
    /// Degrees per second for the constant spin; it also scales the wind-up tween's total turn.
    /// </summary>
    public float Speed = 150;

    private float _rotateTime = 3f;

    /// <summary>
    /// Waits one second, then caps the frame rate at 20.
    /// </summary>
    IEnumerator changeFramerate () {
        yield return new WaitForSeconds(1);
        Application.targetFrameRate = 20;
    }

    // Use this for initialization
    void Start () {
        // Pointer collisions reach this component through Instance.
        Instance = this;
        GameManager.CurrentDarkBGCanvas = DarkBGCanvas;
        GameManager.CurrentCanvasRoot = CanvasGui;
        GameManager.CurrentGameState = GameState.Wheel;

        Physics2D.IgnoreLayerCollision(30, 30);

        if (FB.IsLoggedIn) {
        }
        GetComponent<AudioSource>().Play();
        // A positive TimeLeft opens the scene directly on the x3 paid wheel, with the free-spin
        // countdown running.
        if (TimeLeft > 0) {
            WheelBG.SetActive(false);
            PaidWheelBGX3.SetActive(true);
            CurrentWheel = PaidWheelX3;
            DailyBonusPanel.SetActive(false);
            WinPanel.SetActive(false);
            TrippleWinBanner.SetActive(true);
            CloseButton.SetActive(true);
            FreeTimer.SetActive(true);

            TimerTick();
        }
        else {
            // The guard skips the highlight when DayNumber is 0, which would otherwise index -1.
            if (DayNumber > 0) {
                Days[DayNumber - 1].sprite = CurrentDayImage;
                Strips[DayNumber - 1].SetActive(true);
            }

            CurrentWheel = Wheel;
            FreeTimer.SetActive(false);
        }

        PaidSpinPrice.text = ShowcaseManager.DailyPrice.ToString();
        PaidSpinX3Price.text = ShowcaseManager.DailyX3Price.ToString();
        PaidSpinX3PointerPrice.text = ShowcaseManager.DailyPrice.ToString();
    }

    // Update is called once per frame
    void Update () {
        // After the wind-up, the wheel spins at Speed for _rotateTime seconds and then for as long
        // as no response has arrived; once both are done, the stop phase takes over.
        if (_isStarted && _isAccelerated) {
            _rotateTimer += UnityEngine.Time.deltaTime;
            if (_rotateTimer < _rotateTime) {
                var rot = CurrentWheel.transform.eulerAngles;
                rot.z -= UnityEngine.Time.deltaTime * Speed;
                CurrentWheel.transform.eulerAngles = rot;
            }
            else if (!_isResponced) {
                var rot = CurrentWheel.transform.eulerAngles;
                rot.z -= UnityEngine.Time.deltaTime * Speed;
                CurrentWheel.transform.eulerAngles = rot;
            }
            else {
                _isStopped = true;
            }
        }

        if (_isStopped) {

            var currentAngle = CurrentWheel.transform.eulerAngles;
            // The wheel keeps turning until it is 290 to 320 degrees clockwise past the target;
            // for example, target 85 and z 30 give 30 + 360 - 85 = 305, inside the window.
            if (DistanceBetweenPoints(currentAngle.z, _targetAngle) < 290 || DistanceBetweenPoints(currentAngle.z, _targetAngle) > 320) {


                currentAngle.z -= UnityEngine.Time.deltaTime * Speed;
                CurrentWheel.transform.eulerAngles = currentAngle;
            }
            else {
                // Clearing the flags first keeps both branches from running again while
                // StopWheel's tween plays.
                _isStarted = false;
                _isAccelerated = false;
                _isStopped = false;
                StopWheel();
            }
        }

        // Pointer hinges get a max limit of -45 while spinning at speed and 0 otherwise; the flag
        // applies each change once per transition instead of every frame.
        if (_isStarted && _isAccelerated) {
            if (!_isAngleLimitSet) {
                foreach (var pointer in Pointers) {
                    var temp = pointer.limits;
                    temp.max = -45;
                    pointer.limits = temp;
                }
                _isAngleLimitSet = true;
            }
        }
        else {
            if (_isAngleLimitSet) {
                foreach (var pointer in Pointers) {
                    var temp = pointer.limits;
                    temp.max = 0;
                    pointer.limits = temp;
                }
                Debug.Log("Angle limit reset");
                _isAngleLimitSet = false;
            }
        }
    }

    /// <summary>
    /// Free spin: the wheel starts at once, and the bonus/daily reply reaches ResultProcesser
    /// through the global net queue, which sets the target.
    /// </summary>
    public void SpinButtonClick () {
        StartWheel();

        var onCompleteAction = new Action<JSONNode>(ResultProcesser);
        var request = new NetworkRequestEvent(true, "bonus/daily");
        request.ResponceReseived += onCompleteAction;
        NetworkRequests.GlobalNetQueue.AddEvent(request);
    }


    /// <summary>
    /// Costs 2 gems, which ResultProcesser deducts locally when PaidWheel is current; the purchase
    /// reply goes to PaidX3ResultProcesser, which then asks for the bonus itself.
    /// </summary>
    public void PaidSpinButtonClick () {
        if (UserData.Gems >= 2) {
            CloseButton.GetComponent<Button>().interactable = false;

            StartWheel();

            var onCompleteAction = new Action<JSONNode>(PaidX3ResultProcesser);
            var request = new NetworkRequestEvent(true, "shop/change", "product_id=10001");
            request.ResponceReseived += onCompleteAction;
            // If the request finishes without any response, an empty object with no success flag
            // is passed, so PaidX3ResultProcesser takes its failure branch and restores the UI.
            var answered = false;
            request.ResponceReseived += (JSONNode n) => answered = true;
            request.Finish += () => { if (!answered) PaidX3ResultProcesser(JSON.Parse("{}")); };
            NetworkRequests.GlobalNetQueue.AddEvent(request);
        }
        else {
            PopupsManager.ShowNeedMoreGemsPopup(() => {
                Raycaster.enabled = false;
            },
                () => {
                    Raycaster.enabled = true;
                }
            );
        }
    }

    /// <summary>
    /// Same flow as PaidSpinButtonClick but at 5 gems with product 10002; it also locks the wheel
    /// switch button and hides the x3 banner during the spin.
    /// </summary>
    public void Paidx3SpinButtonClick () {
        if (UserData.Gems >= 5) {
            CloseButton.GetComponent<Button>().interactable = false;
            SelectPaidWheelSpinButton.interactable = false;
            TrippleWinBanner.SetActive(false);

            StartWheel();

            var onCompleteAction = new Action<JSONNode>(PaidX3ResultProcesser);
            var request = new NetworkRequestEvent(true, "shop/change", "product_id=10002");
            request.ResponceReseived += onCompleteAction;
            var answered = false;
            request.ResponceReseived += (JSONNode n) => answered = true;
            request.Finish += () => { if (!answered) PaidX3ResultProcesser(JSON.Parse("{}")); };
            NetworkRequests.GlobalNetQueue.AddEvent(request);
        }
        else {
            PopupsManager.ShowNeedMoreGemsPopup(() => {
                Raycaster.enabled = false;
            },
                () => {
                    Raycaster.enabled = true;
                }
            );
        }
    }

    /// <summary>
    /// Reads the win parts and the new bonus state, credits the balance, deducts gems for paid
    /// wheels and picks the sector whose label equals the win; setting _isResponced lets Update end
    /// the timed spin.
    /// </summary>
    public void ResultProcesser (JSONNode result) {
        _isResponced = true;
        _win = result["data"]["win"].AsInt;
        _consecutiveWin = result["data"]["consecutive_win"].AsInt;
        _friendsWin = result["data"]["friends_win"].AsInt;

        Time = result["data"]["user_status"]["bonuses"]["daily"]["time"].AsInt;
        TimeLeft = result["data"]["user_status"]["bonuses"]["daily"]["time_left"].AsInt;
        Multiplier = result["data"]["user_status"]["bonuses"]["daily"]["multiplier"].AsInt;

        DayNumber = result["data"]["user_status"]["bonuses"]["consecutive"]["number"].AsInt - 1;
        IsNew = result["data"]["user_status"]["bonuses"]["consecutive"]["is_new"].AsBool;
        
        // OurTime anchors TimeLeft, so TimerTick counts down from the moment of this response.
        OurTime = System.DateTime.Now;

        // A free spin adds the consecutive and friends bonuses; for example, 1000 + 200 + 50
        // credits 1250, while a paid spin credits only the 1000.
        if (Paid) {
            _totalWin = _win;
        }
        else {
            _totalWin = _win + _consecutiveWin + _friendsWin;
        }

        UserData.Balance += _totalWin;
        if (CurrentWheel == PaidWheel) {
            UserData.Gems -= 2;
        }
        if (CurrentWheel == PaidWheelX3) {
            UserData.Gems -= 5;
        }

        var targetWinIndex = -1;

        // Labels are parsed with the current language's culture so grouped numbers compare as
        // values; among matching sectors, the last one whose angle is above StartAngle is chosen.
        for (int i = 0; i < CurrentWheel.WheelWinPositions.Length; i++) {
            if (Decimal.Parse(CurrentWheel.WheelWinPositions[i].text, LocalizationSettings.CurrentLanguage.CultureInfo) == _win) {
                if (CurrentWheel.StartAngle < CurrentWheel.SectorAngles[i]) {
                    targetWinIndex = i;
                }
            }
        }

        // When no match lies above StartAngle, the last sector with a matching label is used
        // instead.
        if (targetWinIndex == -1) {
            for (int i = 0; i < CurrentWheel.WheelWinPositions.Length; i++) {
                if (Decimal.Parse(CurrentWheel.WheelWinPositions[i].text, LocalizationSettings.CurrentLanguage.CultureInfo) == _win) {
                    targetWinIndex = i;
                }
            }
        }

        _targetIndex = targetWinIndex;
        _targetAngle = CurrentWheel.SectorAngles[targetWinIndex];
        DebugConsole.LogWarning("Target angle = " + _targetAngle);
    }


    /// <summary>
    /// On a successful purchase, this records the paid flag and chains a bonus/daily request whose
    /// reply goes to ResultProcesser while the wheel keeps spinning; on failure it stops the
    /// wind-up tween and loop sound and gives the spin controls back.
    /// </summary>
    public void PaidX3ResultProcesser (JSONNode result) {
        if (result["success"].AsBool) {
            Paid = result["data"]["user_status"]["bonuses"]["daily"]["paid"].AsBool;

            var onCompleteAction = new Action<JSONNode>(ResultProcesser);
            var request = new NetworkRequestEvent(true, "bonus/daily");
            request.ResponceReseived += onCompleteAction;
            NetworkRequests.GlobalNetQueue.AddEvent(request);
        }
        else {
            iTween.Stop(CurrentWheel.gameObject);
            CommonSoundController.StopSoundLooped("WheelSound");
            _isStarted = false;
            _isAccelerated = false;
            CurrentWheel.SpinButton.interactable = true;
            CurrentWheel.Strip.SetActive(true);
            CurrentWheel.SpinGlow.SetActive(true);
            CloseButton.GetComponent<Button>().interactable = true;
            // Only the x3 wheel gets its banner and switch button back, because
            // Paidx3SpinButtonClick is what disabled them.
            if (CurrentWheel == PaidWheelX3) {
                TrippleWinBanner.SetActive(true);
                SelectPaidWheelSpinButton.interactable = true;
            }
        }
    }

    /// <summary>
    /// Resets highlights and spin flags, then tweens a wind-up of time / 3 * Speed degrees, so 4 s
    /// at 150 gives 200 degrees with ease-in; StartWheelComplete then sets _isAccelerated so Update
    /// takes over.
    /// </summary>
    void StartWheel () {
        CurrentWheel.CanselHighlight();
        foreach (var glow in CurrentWheel.Glows) {
            glow.SetActive(false);
        }
        PlayWheelStart();
        _rotateTimer = 0f;
        // Clearing this here means a previous spin's response cannot end the new spin early.
        _isResponced = false;
        CurrentWheel.SpinButton.interactable = false;
        CurrentWheel.Strip.SetActive(false);
        CurrentWheel.SpinGlow.SetActive(false);
        _isStarted = true;

        float time = 4f;
        //Rotate the platform over time to give it a nice effect.  You can adjust the hash values to configure the animation.
        iTween.RotateAdd(CurrentWheel.gameObject, iTween.Hash("time", time, "z", -time / 3 * Speed, "easetype", "easeInCubic", "oncomplete", "StartWheelComplete", "oncompletetarget", gameObject));
    }

    void StartWheelComplete () {
        CommonSoundController.PlaySoundLooped(WheelSound, "WheelSound");
        _isAccelerated = true;
    }

    /// <summary>
    /// Eases the wheel clockwise (decreasing z) by the remaining distance over 3.5 s, so it settles
    /// on _targetAngle; because Update calls this only inside the stop window, the final turn is
    /// 290 to 320 degrees.
    /// </summary>
    void StopWheel () {
        CommonSoundController.StopSoundLooped("WheelSound");
        var distance = DistanceBetweenPoints(CurrentWheel.gameObject.transform.eulerAngles.z, _targetAngle);
        DebugConsole.LogWarning("distance to stop = " + distance);

        iTween.RotateAdd(CurrentWheel.gameObject, iTween.Hash("time", 3.5f, "z", -distance, "easetype", "easeOutCubic", "oncomplete", "StopWheelComplete", "oncompletetarget", gameObject));
    }
    /// <summary>
    /// For the free wheel, a timed sequence of about 5 s highlights the sector, counts up the
    /// bonuses, shows the daily panel, moves the day strip and finally enables Collect; the paid
    /// wheels just re-enable spinning and highlight the sector after 1 s.
    /// </summary>
    void StopWheelComplete () {
        PlayWheelFinish();
        CloseButton.GetComponent<Button>().interactable = true;
        if (CurrentWheel == Wheel) {
            WinPanel.SetActive(true);
            PlayPanelsSound();
            Timer timer = Timer.CreateTimer("Timer");
            timer.AddAction(() => {
                CurrentWheel.Glows[_targetIndex].SetActive(true);
                CurrentWheel.HighlightSector(_targetIndex);
                PlaySectorGlow();
                FreeTimer.SetActive(true);
                TimerTick();
            }, 1f);
            timer.AddAction(() => {
                VisualEffects.UITextChangeValue(MegaBonus, 0, _win, 0.7f);
                PlayWinDigits();
            }, 1.2f);
            timer.AddAction(() => {
                if (_friendsWin > 0) {
                    VisualEffects.UITextChangeValue(FriendsBonus, 0, _friendsWin, 0.7f);
                    PlayWinDigits();
                }
            }, 1.7f);
            timer.AddAction(() => {
                DailyBonusPanel.SetActive(true);
                PlayPanelsSound();
            }, 2.4f);
            //next day
            timer.AddAction(() => {
                // Fades out the previous day's strip when there is one, then fades in the strip at
                // DayNumber and marks that day as current.
                if (DayNumber > 0) {
                    VisualEffects.UIImageChangeAlpha(Strips[DayNumber - 1].GetComponent<Image>(), 1f, 0f, 0.5f, () => {
                        Days[DayNumber - 1].sprite = DayImage;
                    });
                }
                Strips[DayNumber].SetActive(true);
                Strips[DayNumber].GetComponent<Image>().color = new Color(1, 1, 1, 0);
                VisualEffects.UIImageChangeAlpha(Strips[DayNumber].GetComponent<Image>(), 0f, 1f, 0.5f, () => {
                    Days[DayNumber].sprite = CurrentDayImage;
                });
            }, 3.4f);
            //return bonus
            timer.AddAction(() => {
                VisualEffects.UITextChangeValue(ReturnBonus, 0, _consecutiveWin, 0.7f);
                PlayWinDigits();
            }, 3.9f);

            //big win

            timer.AddAction(() => {
                VisualEffects.UITextChangeValue(TotalBonus, 0, _totalWin, 0.7f);
                PlayWinDigits();
            }, 4.6f);

            timer.AddAction(() => {
                CollectButton.gameObject.SetActive(true);
                CollectButton.interactable = true;
            }, 4.9f);

            timer.StartTimer();
        }

        if (CurrentWheel == PaidWheel) {
            CurrentWheel.SpinButton.interactable = true;
            CurrentWheel.Strip.SetActive(true);
            CurrentWheel.SpinGlow.SetActive(true);

            Timer timer = Timer.CreateTimer("Timer");
            timer.AddAction(() => {
                CurrentWheel.Glows[_targetIndex].SetActive(true);
                CurrentWheel.HighlightSector(_targetIndex);
                PlaySectorGlow();
            }, 1f);
            timer.StartTimer();
        }

        if (CurrentWheel == PaidWheelX3) {
            CurrentWheel.SpinButton.interactable = true;
            CurrentWheel.Strip.SetActive(true);
            TrippleWinBanner.SetActive(true);
            SelectPaidWheelSpinButton.interactable = true;
            CurrentWheel.SpinGlow.SetActive(true);

            Timer timer = Timer.CreateTimer("Timer");
            timer.AddAction(() => {
                CurrentWheel.Glows[_targetIndex].SetActive(true);
                CurrentWheel.HighlightSector(_targetIndex);
                PlaySectorGlow();
            }, 1f);
            timer.StartTimer();
        }
    }


    /// <summary>
    /// Returns the clockwise angle from start down to stop, in (0, 360]; for example, 100 to 85
    /// gives 15, 30 to 85 gives 305, and equal angles give 360.
    /// </summary>
    float DistanceBetweenPoints (float start, float stop) {
        if (start > stop) {
            return start - stop;
        }
        else {
            return start + 360 - stop;
        }
    }

    /// <summary>
    /// Switches from the free wheel to the x3 paid wheel and starts the free-spin countdown.
    /// </summary>
    public void CollectButtonClick () {
        PaidWheelBGX3.SetActive(true);
        CloseButton.SetActive(true);
        CurrentWheel = PaidWheelX3;

        WheelBG.SetActive(false);
        DailyBonusPanel.SetActive(false);
        TrippleWinBanner.SetActive(true);
        WinPanel.SetActive(false);
        TimerTick();
    }

    /// <summary>
    /// Restores the default frame rate of -1, names the lobby as the level to go to, and loads the
    /// preloader scene.
    /// </summary>
    public void CloseButtonClick () {
        Application.targetFrameRate = -1;
        PreloaderLevelName.LevelName = "Lobby";
        Application.LoadLevel("PreloaderPage");
    }

    /// <summary>
    /// Replaces the x3 wheel with the single paid wheel; later spins use PaidWheel and cost 2 gems.
    /// </summary>
    public void SelectPaidWheelSpinButtonClick () {
        PaidWheelBGX3.SetActive(false);
        TrippleWinBanner.SetActive(false);
        PaidWheelBG.SetActive(true);
        CurrentWheel = PaidWheel;
    }

    /// <summary>
    /// While TimeLeft is positive, shows the remaining time as HH:MM:SS and reschedules itself
    /// after 1 s; for example, TimeLeft 3700 with 100 s elapsed shows 01:00:00, and negative
    /// results are clamped to 0.
    /// </summary>
    public void TimerTick () {
        if (TimeLeft > 0) {
            DateTime tempTime = DateTime.Now;
            TimeSpan timeDifference = tempTime.Subtract(OurTime);
            int timeLeftSeconds = (int)(TimeLeft - timeDifference.TotalSeconds);
            if (timeLeftSeconds < 0) {
                timeLeftSeconds = 0;
            }
            // Adding the seconds to DateTime's zero value exposes them as hour, minute and second
            // fields for formatting.
            DateTime time = new DateTime();
            time = time.AddSeconds(timeLeftSeconds);

            FreeSpinTimer.text = String.Format("{0:D2}:{1:D2}:{2:D2}", time.Hour, time.Minute, time.Second);

            Timer timer = Timer.CreateTimer("Timer");
            timer.AddAction(() => {
                TimerTick();
            }, 1f);
            timer.StartTimer();
        }
    }

    public void PlayPointerSound () {
        // Pointer calls this on each collision with a WheelLight-tagged object, and the clip plays
        // at volume scale 0.1.
        GetComponent<AudioSource>().PlayOneShot(PointerSound, 0.1f);
    }

    public void PlayPanelsSound () {
        GetComponent<AudioSource>().PlayOneShot(PanelsSound);
    }

    public void PlaySectorGlow () {
        GetComponent<AudioSource>().PlayOneShot(SectorWinSound);
    }

    public void PlayWinDigits () {
        GetComponent<AudioSource>().PlayOneShot(Digits);
    }

    public void PlayCoins () {
        GetComponent<AudioSource>().PlayOneShot(Coins);
    }

    public void PlayWheelStart () {
        GetComponent<AudioSource>().PlayOneShot(WheelStartSound);
    }

    public void PlayWheelFinish () {
        GetComponent<AudioSource>().PlayOneShot(WheelStopSound);
    }

    public IEnumerator LoadSlot () {
        // Starts loading the slot at index UserData.FirstSlotToLoad from the server or cache, then
        // yields once.
        PreloaderLevelName.LoadFromServerOrCache(SlotManager.SlotNames[UserData.FirstSlotToLoad], 0);
        yield return null;
    }

    public IEnumerator LoadPreloaderBundle () {
        yield return null;
    }

}
