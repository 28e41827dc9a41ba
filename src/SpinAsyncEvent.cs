/*
 * Runs a spin whose outcome arrives while the reels already turn. NextFrame starts the five reels
 * on a stagger, waits for SetSpinResult, tops the spin up to its minimum length, then stops the
 * reels either all on the stagger or, when the result carries an intrigue time, with reels 3 and 4
 * held under an intrigue effect. SetSpinResult draws the result, records it as the previous spin
 * and hooks intrigue markers to reel stops.
 */
using System.Collections;
using UnityEngine;

public class SpinAsyncEvent : GameEvent {
    /// <summary>
    /// Minimum spin length in seconds, counted by _spinTimer from the first reel start, including
    /// the start stagger and the wait for a response.
    /// </summary>
    private readonly float _spinTime;
    private float _spinTimer;
    private int[,] _railValues;
    /// <summary>
    /// Gap between consecutive reel starts and stops, set to 0.15 s in StartEvent; an interrupt
    /// during the spin wait drops the stop gap to 0.05 s.
    /// </summary>
    private float _reelDelayStart;
    private float _reelDelayStop;
    private float _reelDelayStartTimer;
    private float _reelDelayStopTimer;
    private float _intrigueTime;
    private float _intrigueTimer;
    private int _reelWithBonusOrScatter;
    private bool _forVitya;
    /// <summary>
    /// Set by SetSpinResult; NextFrame stops no reel until it is true.
    /// </summary>
    public bool GetResponce;
    public bool IsIntriguePresent;
    public bool IsAdditionalIntriguePresent;
    public bool IsErrorPresent;

    public SpinAsyncEvent(float spinTime) {
        _spinTime = spinTime;
    }

    public override void StartEvent() {
        OnStart();
            SlotBase.Instance.IsIntriguePresent = false;
            _reelDelayStart = 0.15f;
            _reelDelayStop = 0.15f;
            _reelDelayStartTimer = 0;
            _reelDelayStopTimer = 0;
            _spinTimer = 0;
            _intrigueTimer = 0;
            SlotSoundManager.Instance.PlayBackgroundMusic();
    }
    
    public override IEnumerable NextFrame() {
            int reelsCounter = 0;
            // Starts reels 0 to 4, waiting 0.15 s after each including the last, so the stagger
            // takes about 0.75 s.
            while (reelsCounter < 5) {
                GraphicsDrawerBase.Instance.ReelDrawers[reelsCounter].StartRotate();
                while (_reelDelayStartTimer < _reelDelayStart) {
                    _reelDelayStartTimer += Time.deltaTime;
                    _spinTimer += Time.deltaTime;
                    yield return null;
                }
                _reelDelayStartTimer = 0;
                reelsCounter++;
            }
            // Blocks until SetSpinResult is called, however long that takes; time spent here still
            // counts toward the minimum spin length.
            while (!GetResponce) {
                _spinTimer += Time.deltaTime;
                yield return null;
            }
            // Tops up to the minimum length; e.g. 2 s spin time, 0.75 s stagger and 0.5 s response
            // leave about 0.75 s more. An interrupt is only noticed inside this loop.
            while (_spinTimer < _spinTime) {
                _spinTimer += Time.deltaTime;
                if (IsInterrupted) {
                    _reelDelayStop = 0.05f;
                    break;
                }
                yield return null;
            }

            // Intrigue path: reels 0 to 2 stop on the normal stagger, reel 3 spins under the
            // intrigue effect for the intrigue time, then reel 4 gets either its own intrigue wait
            // or one stop gap.
            if (IsIntriguePresent) {
                reelsCounter = 0;
                while (reelsCounter < 3) {
                    GraphicsDrawerBase.Instance.ReelDrawers[reelsCounter].StopRotate();
                    while (_reelDelayStopTimer < _reelDelayStop) {
                        _reelDelayStopTimer += Time.deltaTime;
                        _spinTimer += Time.deltaTime;
                        yield return null;
                    }
                    _reelDelayStopTimer = 0;
                    reelsCounter++;
                }
                GraphicsDrawerBase.Instance.IntrigueShow(3);
                SlotSoundManager.Instance.PlayIntrigue(1f);
                while (_intrigueTimer < _intrigueTime) {
                    _intrigueTimer += Time.deltaTime;
                    yield return null;
                }
                _intrigueTimer = 0;
                GraphicsDrawerBase.Instance.ReelDrawers[3].StopRotate();
                GraphicsDrawerBase.Instance.IntrigueHide(3);
                if (IsAdditionalIntriguePresent) {
                    GraphicsDrawerBase.Instance.IntrigueShow(4);
                    while (_intrigueTimer < _intrigueTime) {
                        _intrigueTimer += Time.deltaTime;
                        yield return null;
                    }
                } else {
                    // Without a second intrigue, reel 4 stops one stop gap after reel 3, reusing
                    // the intrigue timer for the wait.
                    while (_intrigueTimer < _reelDelayStop) {
                        _intrigueTimer += Time.deltaTime;
                        yield return null;
                    }
                }
                GraphicsDrawerBase.Instance.ReelDrawers[4].StopRotate();
                // Finish waits until every reel has come to rest, not just until each was told to
                // stop.
                while (GraphicsDrawerBase.Instance.IsReelsRotating()) {
                    yield return null;
                }
                if (IsAdditionalIntriguePresent) GraphicsDrawerBase.Instance.IntrigueHide(4);
                if (_railValues != null) GraphicsDrawerBase.Instance.HideIntrigueMarker();
                SlotSoundManager.Instance.StopIntrigue();
            } else {
                reelsCounter = 0;
                while (reelsCounter < 5) {
                    GraphicsDrawerBase.Instance.ReelDrawers[reelsCounter].StopRotate();
                    while (_reelDelayStopTimer < _reelDelayStop) {
                        if (!IsActive) _spinTimer = 100;
                        _reelDelayStopTimer += Time.deltaTime;
                        _spinTimer += Time.deltaTime;
                        yield return null;
                    }
                    _reelDelayStopTimer = 0;
                    reelsCounter++;
                }

                while (GraphicsDrawerBase.Instance.IsReelsRotating()) {
                    yield return null;
                }
            }
            OnFinish();
    }

    /// <summary>
    /// Delivers the spin outcome: draws the rails onto the reels and releases the response wait in
    /// NextFrame.
    /// </summary>
    public void SetSpinResult(int[,] rails, bool isErrorPresent = false, float intrigueTime = 0, int reelWithBonusOrScatter = -1, bool isAdditionalIntriguePresent = false) {
        if (!isErrorPresent) {
            _reelWithBonusOrScatter = reelWithBonusOrScatter;
            _intrigueTime = intrigueTime;
            _railValues = rails;
            GraphicsDrawerBase.Instance.SetAllIcons(_railValues);
            // Copies a 5 by 3 block of rails, by reel and row, into UserData.PreviousSpin, so
            // rails must be at least that size.
            for (int i = 0; i < 5; i++) {
                for (int j = 0; j < 3; j++) {
                    UserData.PreviousSpin[i, j] = _railValues[i, j];
                }
            }
            GetResponce = true;
            IsErrorPresent = isErrorPresent;
            // Any positive intrigue time switches NextFrame to the intrigue path;
            // reelWithBonusOrScatter must then be a valid reel index.
            if (_intrigueTime > 0) {
                IsIntriguePresent = true;
                IsAdditionalIntriguePresent = isAdditionalIntriguePresent;
                if (_railValues != null) {
                    // When the given reel stops it marks every reel up to it, and each later reel
                    // below 3 marks itself; e.g. with reel 1, stopping reel 1 marks 0 and 1,
                    // stopping reel 2 marks 2.
                    GraphicsDrawerBase.Instance.ReelDrawers[_reelWithBonusOrScatter].StopReel +=
                    () => {
                        for (int i = 0; i <= _reelWithBonusOrScatter; i++) {
                            GraphicsDrawerBase.Instance.ShowIntrigueMarkerNew(i);
                        }
                    };
                    for (int i = _reelWithBonusOrScatter + 1; i < 3; i++) {
                        int index = i;
                        GraphicsDrawerBase.Instance.ReelDrawers[index].StopReel +=
                        () => {
                            GraphicsDrawerBase.Instance.ShowIntrigueMarkerNew(index);
                        };
                    }
                }
            }
        } else {
            // On error the minimum spin wait is skipped, so reels stop right after the response;
            // the rails are still drawn.
            _spinTimer = _spinTime;
            GetResponce = true;
            GraphicsDrawerBase.Instance.SetAllIcons(rails);
        }
    }

}
