/*
 * Waits until no popup is marked shown, then finishes; starting uses the base behaviour.
 */
using System.Collections;
using UnityEngine;

public class SimplePopupEvent : GameEvent {


    public override IEnumerable NextFrame() {
        while (PopupsManager.IsPopupShown) {
            yield return null;
        }
        OnFinish();
    }
}
