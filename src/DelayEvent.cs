/*
 * Game event that finishes once the frame delta times it adds up reach the given seconds, checked
 * each frame, so it can run past the target by up to one frame.
 */
using System.Collections;
using UnityEngine;

public class DelayEvent: GameEvent {
    private readonly float _time;
    private float _timer;

    public DelayEvent (float time) {
        _time = time;
    }

    public override void StartEvent () {
        OnStart();
    }

    public override IEnumerable NextFrame () {
        while (_timer < _time) {
            _timer += Time.deltaTime;
            yield return null;
        }
        OnFinish();
    }
}
