/*
 * Runs a spin whose result and intrigue are known up front, and marks the slot as having intrigue.
 * Reels start on a 0.15 s stagger and spin for the full spin time, reels 0 to 2 stop on the
 * stagger, then reels 3 and 4 stop under an intrigue effect with its sound. When rails are given,
 * StartEvent draws them and hooks intrigue markers to reel stops.
 */
using System.Collections;
using UnityEngine;

public class SpinIntrigueEvent : GameEvent {
    private readonly int[,] _railValues;
    private readonly bool _forVitya;
    private float _reelDelayStart;
    private float _reelDelayStop;
    private float _reelDelayStartTimer;
    private float _reelDelayStopTimer;
    private readonly float _spinTime;
    private float _spinTimer;
    /// <summary>
    /// Time reel 3, and reel 4 when the additional intrigue is on, keeps spinning under the
    /// intrigue effect before stopping.
    /// </summary>
    private readonly float _intrigueTime;
    private readonly bool _isAdditionalIntrigue;
    private float _intrigueTimer;
    /// <summary>
    /// Reel whose stop shows the first markers; used only when rails are given, and then must be a
    /// valid reel index.
    /// </summary>
    private readonly int _reelWithBonusOrScatter;

    public SpinIntrigueEvent(float spinTime, float intrigueTime, bool isAdditionalIntrigue, int reelWithBonusOrScatter, int[,] railValues = null, bool forVitya = false) {
        _spinTime = spinTime;
        _intrigueTime = intrigueTime;
        _isAdditionalIntrigue = isAdditionalIntrigue;
        _railValues = railValues;
        _forVitya = forVitya;
        _reelWithBonusOrScatter = reelWithBonusOrScatter;
    }

    public override void StartEvent() {
        OnStart();
        SlotBase.Instance.IsIntriguePresent = true;
        _reelDelayStart = 0.15f;
        _reelDelayStop = 0.15f;
        _reelDelayStartTimer = 0;
        _reelDelayStopTimer = 0;
        _spinTimer = 0;
        _intrigueTimer = 0;
        SlotSoundManager.Instance.PlayBackgroundMusic();
        if (_railValues != null) {
            // With forVitya the rails are not drawn here, but the intrigue markers are still
            // hooked up.
            if (!_forVitya) GraphicsDrawerBase.Instance.SetAllIcons(_railValues);
            // When this reel stops, it and all reels before it get markers; each later reel below
            // 3 marks itself as it stops, e.g. with reel 0, stopping 0 marks 0, then 1 and 2 mark
            // themselves.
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
        // This wait checks neither interrupts nor IsActive, so the full spin time always runs.
        while (_spinTimer < _spinTime) {
            _spinTimer += Time.deltaTime;
            yield return null;
        }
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
        // E.g. with a 1 s intrigue time, reel 3 stops 1 s after the effect shows and reel 4 0.15 s
        // later; with additional intrigue reel 4 waits another full 1 s.
        GraphicsDrawerBase.Instance.IntrigueShow(3);
        SlotSoundManager.Instance.PlayIntrigue(1f);
        while (_intrigueTimer < _intrigueTime) {
            _intrigueTimer += Time.deltaTime;
            yield return null;
        }
        _intrigueTimer = 0;
        GraphicsDrawerBase.Instance.ReelDrawers[3].StopRotate();
        GraphicsDrawerBase.Instance.IntrigueHide(3);
        if (_isAdditionalIntrigue) {
            GraphicsDrawerBase.Instance.IntrigueShow(4);
            while (_intrigueTimer < _intrigueTime) {
                _intrigueTimer += Time.deltaTime;
                yield return null;
            }
        } else {
            while (_intrigueTimer < _reelDelayStop) {
                _intrigueTimer += Time.deltaTime;
                yield return null;
            }
        }
        GraphicsDrawerBase.Instance.ReelDrawers[4].StopRotate();
        while (GraphicsDrawerBase.Instance.IsReelsRotating()) {
            yield return null;
        }
        if (_isAdditionalIntrigue) GraphicsDrawerBase.Instance.IntrigueHide(4);
        // Markers are hidden only when rails were given, the same case in which they were hooked
        // up.
        if (_railValues != null) GraphicsDrawerBase.Instance.HideIntrigueMarker();
        SlotSoundManager.Instance.StopIntrigue();
        OnFinish();
    }
}
