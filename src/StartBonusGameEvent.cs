/*
 * Asks PreloaderLevelName to load the current slot name with argument 1 on its first step, then
 * finishes a frame later and logs it.
 */
using System.Collections;
using UnityEngine;

public class StartBonusGameEvent : GameEvent {

    public StartBonusGameEvent() {
    }

    public override void StartEvent() {
        base.StartEvent();
    }

    public override IEnumerable NextFrame() {
        PreloaderLevelName.LoadFromServerOrCache(GraphicsDrawerBase.Instance.SlotName, 1);
        yield return null;
        OnFinish();
        Debug.LogError("STARTBONUSGAME finish");
    }
}
