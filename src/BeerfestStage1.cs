/*
 * Runs a three-round beer-picking bonus game. Each round the girl fades out and a set of beers
 * fades in, and the beers become clickable once both the fade-in and the server's bonus/index
 * response are done. A click reveals the server's win in the picked slot, fills the other slots
 * with random decoy amounts, plays the drinking hand, and raises the progress glass by the round's
 * saturation. Rounds advance through chained Timer callbacks. After the third round, the total
 * times a tiered multiplier is stored and the beerfest level is loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using TMPro;

public class BeerfestStage1 : BonusStage
{
    public SpriteRenderer Girl;
    public SpriteRenderer[] ThreeBeers;
    public SpriteRenderer[] DarkBeers;
    public GameObject DarkBeersRoot;
    public SpriteRenderer[] LightBeers;
    public GameObject LightBeersRoot;
    public SpriteRenderer[] UnfilteredBeers;
    public GameObject UnfilteredBeersRoot;
    public Sprite[] ProgressBeers;
    public int[] BeersPositions;

    public AnimationDrawer Hand;
    public AnimationDrawer BeerAnimation;

    public TextMeshProFont WinFont;
    public TextMeshProFont LoseFont;

    public GameObject WinBoard;
    public TextMeshProUGUI TotalWinWithMultiplier;

    public AudioClip DrinkBeer;
    public AudioClip WinPoints;
    public AudioClip BeerClick;
    public AudioClip[] GlassFilling;
    public AudioClip LoseBeers;
    public AudioClip GirlSound;
    public AudioSource Audio;

    /// <summary>
    /// Round index 0, 1 or 2. Every switch below uses it to pick the dark, light or unfiltered beer
    /// set, and ShowMultiplier ends the game when it is 2.
    /// </summary>
    private int _step = 0;
    /// <summary>
    /// _responced and _beersReady form a gate: whichever of ResultHandler or the ShowBeers timer
    /// finishes second enables the colliders. ShowGirl clears both for the next round.
    /// </summary>
    private bool _responced;
    private bool _beersReady;
    /// <summary>
    /// _multiplier sums the server's saturation over all rounds and indexes BeersPositions.
    /// _currentMultiplier keeps the latest round's share so ShowMultiplier can find where the glass
    /// started.
    /// </summary>
    private int _multiplier = 0;
    private int _currentMultiplier = 0;

    /// <summary>
    /// _currentWin is already scaled by the total bet; _totalWin sums it over the rounds.
    /// </summary>
    private int _currentWin = 0;
    private int _totalWin = 0;

    /// <summary>
    /// Slot picked this round, shared by the reveal, fade and hide steps.
    /// </summary>
    private int _currentIndex;
    public Color NormalMultiplierColor;
    public Color HighlightedMultiplierColor;
    public TextMeshProUGUI[] Multipliers;

    /// <summary>
    /// Starts the first round: the girl fades out 1.5 s later, while the first result is requested
    /// in parallel, so it may arrive before or after the beers are shown.
    /// </summary>
    public override void Start()
    {
		base.Start();

        var timer1 = Timer.CreateTimer("Timer");
        timer1.AddAction(HideGirl, 1.5f);
        timer1.StartTimer();

        var extractEvent = new NetworkRequestEvent(true, "bonus/index");
        extractEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(extractEvent);
    }



    public override void Update()
    {
		base.Update();
    }

    protected override void OnClick(ClickableObject clickableObject)
    {
        Audio.PlayOneShot(BeerClick);
        // Colliders go off at once so a second click cannot start another reveal. They come back
        // only when the next round's gate opens.
        ActivateColliders(false);
        Hint.SetActive(false);
        _currentIndex = clickableObject.Number;
        GameObject objToHide = null;
        Color colorToHide = new Color();
        switch (_step)
        {
            case 0:
                objToHide = DarkBeers[clickableObject.Number].gameObject;
                colorToHide = DarkBeers[clickableObject.Number].color;
                // Keeps the sprite's own colour with alpha 0, so the tween below only fades the
                // clicked beer out.
                colorToHide.a = 0;
            break;

            case 1:
                objToHide = LightBeers[clickableObject.Number].gameObject;
                colorToHide = LightBeers[clickableObject.Number].color;
                colorToHide.a = 0;
            break;

            case 2:
                objToHide = UnfilteredBeers[clickableObject.Number].gameObject;
                colorToHide = UnfilteredBeers[clickableObject.Number].color;
                colorToHide.a = 0;
            break;
        }

        iTween.ColorTo(objToHide, colorToHide, 0.8f);

        var timer1 = Timer.CreateTimer("Timer");
        timer1.AddAction(ShowCurrentWin, 0.3f);
        timer1.StartTimer();


    }

    private void ResultHandler(JSONNode node)
    {
        // The server's win is a bet multiple: a win of 3 with a total bet of 10 gives 30. It is
        // stored before the gate check, so it is already set whenever a click is possible.
        _currentWin = node["data"]["win"].AsInt * UserData.TotalBet;
        _totalWin += _currentWin;

        _responced = true;
        if (_beersReady)
        {
            ActivateColliders(true);
        }

        // Saturation adds to the cumulative glass level; rounds of 2, 3 and 3 give _multiplier 8.
        _currentMultiplier = node["data"]["saturation"].AsInt;
        _multiplier += _currentMultiplier;
    }

    /// <summary>
    /// Fades the girl out, then shows this round's beers 0.3 s later.
    /// </summary>
    private void HideGirl()
    {
        Color color = Girl.color;
        color.a = 0;
        iTween.ColorTo(Girl.gameObject, color, 0.8f);

        var timer1 = Timer.CreateTimer("Timer");
        timer1.AddAction(ShowBeers, 0.3f);
        timer1.StartTimer();
    }

    private void ShowBeers()
    {
        GameObject root = null;
        List<SpriteRenderer> beers = new List<SpriteRenderer>();
        switch (_step)
        {
            case 0:
                root = DarkBeersRoot;
                beers.AddRange(DarkBeers);
                break;

            case 1:
                root = LightBeersRoot;
                beers.AddRange(LightBeers);
                break;

            case 2:
                root = UnfilteredBeersRoot;
                beers.AddRange(UnfilteredBeers);
                break;
        }

        // A missing root is only logged; the fade-in and gate timer still run.
        if (root != null)
        {
            root.SetActive(true);
        }
        else
        {
            Debug.LogError("Beers root missed!");
        }

        foreach (var item in beers)
        {
            Color c = item.color;
            c.a = 0;
            // ColorFrom starts each beer at alpha 0 and tweens it back to its current colour over
            // 0.6 s, matching the 0.6 s gate timer below.
            iTween.ColorFrom(item.gameObject, c, 0.6f);
        }

        var timer1 = Timer.CreateTimer("Timer");
        timer1.AddAction(() =>
                         {
                             // Beers are ready. The colliders open here only if the server has
                             // already answered; otherwise ResultHandler opens them.
                             _beersReady = true;
                             if (_responced)
                             {
                                 ActivateColliders(true);
                             }
                         }
            , 0.6f);
        timer1.StartTimer();

    }

    /// <summary>
    /// Shows or hides every clickable object, which turns their clicks on or off as well.
    /// </summary>
    private void ActivateColliders(bool flag)
    {
        foreach (ClickableObject item in ClickableObjects)
        {
            item.gameObject.SetActive(flag);
        }
    }

    public void ShowCurrentWin()
    {
        // Formats the amount with the user's number style and the current language's culture, then
        // turns any non-breaking spaces into plain spaces.
        WinValues[_currentIndex].text = _currentWin.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo).Replace('\u00a0', ' ');
        WinValues[_currentIndex].font = WinFont;
        WinValues[_currentIndex].gameObject.SetActive(true);

        var timer1 = Timer.CreateTimer("Timer");
        timer1.AddAction(() =>
        {
            SpriteRenderer[] beers = null;
            // Unpicked beers fade to transparent white; the picked one already faded out in
            // OnClick.
            Color beerColor = Color.white;
            switch (_step)
            {
                case 0:
                    beers = DarkBeers;
                    beerColor.a = 0;
                    break;

                case 1:
                    beers = LightBeers;
                    beerColor.a = 0;
                    break;

                case 2:
                    beers = UnfilteredBeers;
                    beerColor.a = 0;
                    break;
            }

            for (int i = 0; i < beers.Length; i++)
            {
                if (i != _currentIndex)
                {
                    iTween.ColorTo(beers[i].gameObject, beerColor, 0.8f);                        
                }
            }
        }
        , 1.2f);
        timer1.AddAction(ShowPossibleWin,1.5f);
        timer1.StartTimer();
    }

    public void ShowPossibleWin()
    {
        for (int i = 0; i < WinValues.Length; i++)
        {
            if (i != _currentIndex)
            {
                // Each decoy is a random whole multiple 1–10 of the total bet, because the int
                // Range excludes its upper bound. A roll of 7 with a bet of 10 shows 70, in the
                // losing font.
                WinValues[i].text = (UnityEngine.Random.Range(1, 11) * UserData.TotalBet).ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo).Replace('\u00a0', ' ');
                WinValues[i].font = LoseFont;
                WinValues[i].gameObject.SetActive(true);
            }
        }

        Audio.PlayOneShot(LoseBeers);

        var timer1 = Timer.CreateTimer("Timer");
        timer1.AddAction(ShowHand, 1.5f);
        timer1.StartTimer();
    }


    private void ShowHand()
    {
        // Plays the drinking hand from its first frame and hides it after 1.3 s. The glass fill
        // starts 2.2 s after the hand begins.
        Audio.PlayOneShot(DrinkBeer);
        Hand.ResetToBeginning();
        Hand.gameObject.SetActive(true);
        Hand.Play();

        var timer1 = Timer.CreateTimer("Timer");
        timer1.AddAction(() =>
        {
            Hand.gameObject.SetActive(false);
        }
        , 1.3f);
        timer1.StartTimer();

        var timerNextStep = Timer.CreateTimer("Timer");
        timerNextStep.AddAction(ShowMultiplier, 2.2f);
        timerNextStep.StartTimer();

    }

    private void ShowMultiplier()
    {
        // The glass animates from the level before this round to the new level. With _multiplier 5
        // after a round of 3, frames run from BeersPositions[2] to BeersPositions[5]; if those
        // hold 4 and 10, the frames are ProgressBeers[4..10], seven sprites. BeersPositions must
        // reach index _multiplier and must not decrease, or the frame count would not be positive.
        int fromBeerSpriteIndex = BeersPositions[_multiplier - _currentMultiplier];
        int toBeerSpriteIndex = BeersPositions[_multiplier];


        BeerAnimation.frames = new Sprite[toBeerSpriteIndex - fromBeerSpriteIndex + 1];
        for (int i = fromBeerSpriteIndex; i <= toBeerSpriteIndex; i++)
        {
            BeerAnimation.frames[i - fromBeerSpriteIndex] = ProgressBeers[i];
        }

        BeerAnimation.Play();

        TotalWinValue.text = _totalWin.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);

        Audio.PlayOneShot(GlassFilling[UnityEngine.Random.Range(0, GlassFilling.Length)]);

        Timer timerNextStep = Timer.CreateTimer("Timer");
        // Rounds 0 and 1 clear the table and start the next round; round 2 ends the game.
        if (_step != 2)
        {
            timerNextStep.AddAction(HidePreviousStep, 2);
            timerNextStep.StartTimer();
        }
        else
        {
            int localmultiplier;
             // Final multiplier tiers by total saturation: 4–5 give 3, 6–7 give 4, 8 gives 5, and
             // any other value gives 2.
             switch (_multiplier)
            {
                 default: localmultiplier = 2;
                    break;

                case 4:
                case 5:
                     localmultiplier = 3;
                     break;

                case 6:
                case 7:
                     localmultiplier = 4;
                     break;

                case 8:
                     localmultiplier = 5;
                     break;
             }

            timerNextStep.AddAction(() =>
            {
                TotalWinWithMultiplier.text = (_totalWin.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo).Replace('\u00a0', ' ') + 'x' + localmultiplier);
                WinBoard.gameObject.SetActive(true);
                TotalWinWithMultiplier.gameObject.SetActive(true);

                 
            }, 0.2f);

            timerNextStep.AddAction(() =>
            {
                // The reward and level load go into the screenshot camera's End callback, which is
                // set before TakeScreenshot. A total of 120 at tier 4 stores 480 coins.
                ScreenshotCamera.Instance.End = () =>
                {
                    UserData.CoinsWonInBonusGame = _totalWin * localmultiplier;
                    PreloaderLevelName.LoadFromServerOrCache("beerfest", 0);
                };
                ScreenshotCamera.Instance.TakeScreenshot();
            }, 2);

            timerNextStep.StartTimer();
        }



        // Runs on every round, including the last, 1.1 s after the fill starts.
        var timer1 = Timer.CreateTimer("Timer");
        timer1.AddAction(BeerAnimationCallback, 1.1f);
        timer1.StartTimer();
    }

    private void BeerAnimationCallback()
    {
        // Highlights labels from the start of Multipliers: 2–3 light one, 4–5 two, 6–7 three, and
        // 8 four; other values change nothing. Nothing here resets a label's colour, so the
        // highlights only grow as saturation builds up.
        switch (_multiplier)
        {
            case 8:
                for (int i = 0; i < 4; i++)
                {
                    Multipliers[i].color = HighlightedMultiplierColor;
                }
                break;

            case 6:
            case 7:
                for (int i = 0; i < 3; i++)
                {
                    Multipliers[i].color = HighlightedMultiplierColor;
                }
                break;

            case 4:
            case 5:
                for (int i = 0; i < 2; i++)
                {
                    Multipliers[i].color = HighlightedMultiplierColor;
                }
                break;

            case 2:
            case 3:
                for (int i = 0; i < 1; i++)
                {
                    Multipliers[i].color = HighlightedMultiplierColor;
                }
                break;
        }


    }

    /// <summary>
    /// Clears all value labels and fades out the unpicked beers before the girl returns.
    /// </summary>
    private void HidePreviousStep()
    {
        foreach (var item in WinValues)
        {
            item.gameObject.SetActive(false);
        }

        List<SpriteRenderer> beers = new List<SpriteRenderer>();
        switch (_step)
        {
            case 0:
                beers.AddRange(DarkBeers);
                break;

            case 1:
                beers.AddRange(LightBeers);
                break;

            case 2:
                beers.AddRange(UnfilteredBeers);
                break;
        }

        // n follows the list position so the picked slot is skipped.
        int n = 0;
        foreach (var item in beers)
        {
            if (n != _currentIndex)
            {
                Color c = item.color;
                c.a = 0;
                iTween.ColorTo(item.gameObject, c, 0.6f);
            }
            n++;
        }

        WinValues[_currentIndex].gameObject.SetActive(false);


        var timer1 = Timer.CreateTimer("Timer");
        timer1.AddAction(ShowGirl, 0.2f);
        timer1.StartTimer();
    }

    private void ShowGirl()
    {
        Audio.PlayOneShot(GirlSound);
        Hint.SetActive(true);

        // Advances the round and closes the gate before sending the next request, so a fast
        // response cannot open the colliders over the old beers.
        _step++;
        _responced = false;
        _beersReady = false;

        var extractEvent = new NetworkRequestEvent(true, "bonus/index");
        extractEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(extractEvent);


        Color girlColor = Girl.color;
        girlColor.a = 1;
        Color girlColorHide = Girl.color;
        girlColorHide.a = 0;

        // Swaps the round indicator from the previous round to this one; ThreeBeers needs an entry
        // at index 2. The new indicator fades in from the girl's colour at alpha 0.
        ThreeBeers[_step - 1].gameObject.SetActive(false);
        ThreeBeers[_step].gameObject.SetActive(true);

        iTween.ColorFrom(ThreeBeers[_step].gameObject, girlColorHide, 0.8f);

        iTween.ColorTo(Girl.gameObject, girlColor, 0.8f);

        var timer1 = Timer.CreateTimer("Timer");
        // The girl fades out again 2 s later, repeating the HideGirl and ShowBeers cycle with the
        // new _step.
        timer1.AddAction(HideGirl, 2f);
        timer1.StartTimer();
    }
}
