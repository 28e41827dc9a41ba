/*
 * Announces a free-spins award. Construction credits the scatter count and marks free spins
 * started, StartEvent dims the background and plays the notification, and NextFrame counts the
 * shown number up from 0 over 1 s, holds it 2 s, then updates the free-spins label and removes the
 * overlay. With the no-notification option it only undims and finishes.
 */
using System;
using System.Collections;
using UnityEngine;

public class FreeSpinsOverlay : GameEvent {
    public static bool OverlayActive;
    private readonly int _freeSpinsCount;
    private float _animationTimer;
    private float _animationTime = 1f;
    private FreeSpinsAnimation _freeSpinsAnimation;
    /// <summary>
    /// When set, StartEvent skips the sound and animation and NextFrame finishes on its first step.
    /// </summary>
    private bool _noNotif;

    public FreeSpinsOverlay(int fscount, bool noNotification = false) {
        _noNotif = noNotification;
        _freeSpinsCount = fscount;
        // Credits ScattersCount by award size: 5 spins add 3, 10 add 4, 20 add 5; any other count
        // adds nothing.
        switch (fscount) {
            case 5:
                AWSMobileController.ScattersCount += 3;
                break;
            case 10:
                AWSMobileController.ScattersCount += 4;
                break;
            case 20:
                AWSMobileController.ScattersCount += 5;
                break;
        }
        UserData.FreeSpinsStarted = true;
    }

    public override void StartEvent() {
        OnStart();
        if (!_noNotif) {
            SlotSoundManager.Instance.PlayFreeSpins(2.4f);
            _freeSpinsAnimation = GameManager.CurrentFreeSpinsAnimation.GetComponent<FreeSpinsAnimation>();
            _freeSpinsAnimation.PlayNotification();
        }
        GameManager.CurrentDarkBGCanvas.SetActive(true);
    }

    /// <summary>
    /// Writes a number into the animation's digit images, one per decimal digit, creating images
    /// when the number has more digits than exist; e.g. 12 with one image creates one more, then
    /// shows sprites 1 and 2.
    /// </summary>
    private void SetFreeSpins(int freeSpins) {
        string raw = freeSpins.ToString();
        int digitsCount = raw.Length;
        int difference = digitsCount - _freeSpinsAnimation.Digits.Count;
        if (difference > 0) {
            for (int i = 0; i < difference; i++) {
                _freeSpinsAnimation.CreateDigit();
            }
            _freeSpinsAnimation.NumberRoot.Reposition();
        }
        for (int i = 0; i < digitsCount; i++) {
            int digitInRaw = Convert.ToInt32(raw[i].ToString());
            _freeSpinsAnimation.Digits[i].sprite = _freeSpinsAnimation.DigitsSprite[digitInRaw];
        }
    }
    
    public override IEnumerable NextFrame() {
        if (_noNotif) {
            GameManager.CurrentDarkBGCanvas.SetActive(false);
            SlotGui.Instance.ToggleFSMachineEffect(true);
            OnFinish();
            OverlayActive = false;
            yield break;
        }
        while (_animationTimer < _animationTime) {
            _animationTimer += Time.deltaTime;
            // At 0.5 s of 1 s with 10 spins, Lerp gives 5, so 5 is shown; the cast truncates
            // toward zero.
            int win = (int) Mathf.Lerp(0, _freeSpinsCount, _animationTimer / _animationTime);
            SetFreeSpins(win);
            yield return null;
        }
        SetFreeSpins(_freeSpinsCount);
        _animationTime = 2;
        _animationTimer = 0;
        while (_animationTimer < _animationTime) {
            _animationTimer += Time.deltaTime;
            yield return null;
        }
        // After the hold the label shows UserData.FreeSpins, not the animated count.
        SlotGui.Instance.GUI_FreeSpinsCountLabel.text = UserData.FreeSpins.ToString();
        GameManager.CurrentFreeSpinsAnimation.GetComponent<FreeSpinsAnimation>().StopNotification();
        GameManager.CurrentDarkBGCanvas.SetActive(false);
        SlotGui.Instance.ToggleFSMachineEffect(true);
        OnFinish();
        OverlayActive = false;
    }
}
