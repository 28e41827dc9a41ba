/*
 * Game event that starts the background music and, if given rail values, first lays out every icon
 * from them; otherwise the current icons stay. It then starts the five reels one by one, about
 * 0.15 s of frame time apart, and finishes once the drawer reports no reel rotating.
 */
using System.Collections;
using UnityEngine;

public class FallDownEvent: GameEvent {
    private readonly int[,] _railValues;
    private float _reelDelayStart;
    private float _reelDelayStartTimer;

    public FallDownEvent (int[,] railValues = null) {
        _railValues = railValues;
    }

    public override void StartEvent () {
        OnStart();
        SlotSoundManager.Instance.PlayBackgroundMusic();
        if (_railValues != null) {
            GraphicsDrawerBase.Instance.SetAllIcons(_railValues);
        }
        _reelDelayStart = 0.15f;
        _reelDelayStartTimer = 0f;
    }

    public override IEnumerable NextFrame () {
        for (var reelsCounter = 0; reelsCounter < 5; reelsCounter++) {
            GraphicsDrawerBase.Instance.ReelDrawers[reelsCounter].StartRotate();
            while (_reelDelayStartTimer < _reelDelayStart) {
                _reelDelayStartTimer += Time.deltaTime;
                yield return null;
            }
            // The delay counter is reset so each reel waits its own 0.15 s after the previous one
            // starts.
            _reelDelayStartTimer = 0f;
        }

        while (GraphicsDrawerBase.Instance.IsReelsRotating()) {
            yield return null;
        }
        OnFinish();
    }
}
