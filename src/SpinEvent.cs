/*
 * Runs a plain spin with no intrigue: the five reels start 0.15 s apart, spin until the given time
 * has passed since the first start, stop 0.15 s apart, and the event finishes once all reels have
 * come to rest.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpinEvent : GameEvent {
    private readonly float _spinTime;
    private float _spinTimer;
    private readonly int[,] _railValues;
    private float _reelDelayStart;
    private float _reelDelayStop;
    private float _reelDelayStartTimer;
    private float _reelDelayStopTimer;

    public SpinEvent(float spinTime, int[,] railValues = null) {
        _spinTime = spinTime;
        _railValues = railValues;
    }

    public override void StartEvent() {
        OnStart();
        Debug.LogError(DateTime.Now + " spin start");
        SlotBase.Instance.IsIntriguePresent = false;
        _reelDelayStart = 0.15f;
        _reelDelayStop = 0.15f;
        _reelDelayStartTimer = 0;
        _reelDelayStopTimer = 0;
        _spinTimer = 0;
        SlotSoundManager.Instance.PlayBackgroundMusic();
        // Rails given at construction are drawn onto the reels before any reel starts; without
        // them no icons are set here.
        if (_railValues != null) GraphicsDrawerBase.Instance.SetAllIcons(_railValues);
    }
    
    public override IEnumerable NextFrame() {
        int reelsCounter = 0;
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
        // Clearing IsActive from outside pushes the timer to 100 so the wait ends, and an
        // interrupt breaks out at once.
        while (_spinTimer < _spinTime) {
            _spinTimer += Time.deltaTime;
            if (!IsActive) {
                _spinTimer = 100;
            }
            if (IsInterrupted)
                break;
            yield return null;
        }

        reelsCounter = 0;
        // Stops reels 0 to 4 with 0.15 s between them, then waits for all to come to rest.
        while (reelsCounter < 5) {
            GraphicsDrawerBase.Instance.ReelDrawers[reelsCounter].StopRotate();
            while (_reelDelayStopTimer < _reelDelayStop) {
                if (!IsActive) {
                    _spinTimer = 100;
                }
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

        OnFinish();
    }
}
