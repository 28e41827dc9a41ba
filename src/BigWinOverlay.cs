/*
 * Plays the big-win celebration as a queued game event. StartEvent raises a counter, starts the
 * sounds, the dark background and the notification, and clears the static stop flag. NextFrame
 * runs as a per-frame iterator: it counts the shown amount up from zero toward the win over ten
 * seconds unless the stop flag is set, then shows the final amount. It holds that amount for 2.5
 * seconds, hides the notification and background, and calls OnFinish. SetWin draws a number as
 * sprite digits and adds digit slots when the number needs more.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Globalization;

/// <summary>
/// This event shows the big win animation
/// </summary>
public class BigWinOverlay : GameEvent
{
    #region Values
    
    private float _animationTime = 10;
    private float _animationTimer;
    private BigWinAnimation _bigWinAnimation;

    /// <summary>
    /// Static so code outside this event can end the count-up early; StartEvent sets it back to
    /// false.
    /// </summary>
    public static bool BigWinStopPressed;

    /// <summary>
    /// Amount to count up to; zero means the last win from the current spin result is used instead.
    /// </summary>
    public int Win;

    #endregion
    
    #region Methods
    public BigWinOverlay(int win = 0)
    {
        Win = win;
    }

    /// <summary>
    /// Starts the event
    /// </summary>
    public override void StartEvent()
    {
        OnStart();
        AWSMobileController.BigWinsCount++;
        SlotSoundManager.Instance.PlayBigWin(2.4f);
        
        CommonSoundController.PlayBigwinCoins();
        GameManager.CurrentDarkBGCanvas.SetActive(true);
        _bigWinAnimation = GameManager.CurrentBigWinAnimation.GetComponent<BigWinAnimation>();
        _bigWinAnimation.PlayNotification();
        BigWinStopPressed = false;
    }

    /// <summary>
    /// Gives OK to the next event to start
    /// </summary>
    /// <returns></returns>
    public override IEnumerable NextFrame()
    {
        while (_animationTimer < _animationTime && !BigWinStopPressed)
        {
            _animationTimer += Time.deltaTime;

            var win = 0;
            // Progress is elapsed over total time, and the cast truncates; e.g. Win 1000 after 5
            // of 10 seconds shows 500.
            if (Win == 0)
                win = (int) Mathf.Lerp(0, GameManager.CurrentSpinResult.UserStatus.lastWin, _animationTimer/_animationTime);
            else
                win = (int)Mathf.Lerp(0, Win, _animationTimer/_animationTime);

            SetWin(win);
            yield return null;
        }

        CommonSoundController.StopBigWinCoins();

        if (Win == 0)
            SetWin(GameManager.CurrentSpinResult.UserStatus.lastWin);
        else
            SetWin(Win);

        // The same timer fields are reused for the hold phase after the final amount is shown.
        _animationTime = 2.5f;
        _animationTimer = 0;

        while (_animationTimer < _animationTime)
        {
            _animationTimer += Time.deltaTime;
            yield return null;
        }

        GameManager.CurrentBigWinAnimation.GetComponent<BigWinAnimation>().StopNotification();
        GameManager.CurrentDarkBGCanvas.SetActive(false);
        OnFinish();
    }
    
    /// <summary>
    /// Turns the number into invariant-culture text and sets one sprite per character, in order
    /// from the first digit slot.
    /// </summary>
    private void SetWin(int win)
    {
        var winString = win.ToString(CultureInfo.InvariantCulture);
        var len = winString.Length;
        // diff is how many digit slots are missing; e.g. 12345 with 3 existing slots creates 2
        // more and then repositions the root.
        var diff = len - _bigWinAnimation.Digits.Count;
        
        if (diff > 0)
        {
            for (var i = 0; i < diff; i++)
                _bigWinAnimation.CreateDigit();

            _bigWinAnimation.NumberRoot.Reposition();
        }

        for (var i = 0; i < len; i++)
        {
            // Each character is parsed back to its digit value, which indexes DigitsSprite.
            var number = Convert.ToInt32(winString[i].ToString(CultureInfo.InvariantCulture));
            _bigWinAnimation.Digits[i].sprite = _bigWinAnimation.DigitsSprite[number];
        }
    }

    #endregion
}
