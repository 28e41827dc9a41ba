/*
 * Shows the rate-us popup and waits while IsActive holds; if no popup is marked shown at the first
 * step, it finishes at once.
 */
using System.Collections;
using UnityEngine;

public class PopupRateUsEvent : GameEvent {
    public PopupRateUsEvent() {
        
    }

    public override void StartEvent() {
        OnStart();
        PopupsManager.ShowRateUsPopup(500, this);
    }

    public override IEnumerable NextFrame() {
        if (!PopupsManager.IsPopupShown) {
            IsActive = false;
        }

        while (IsActive) {
            
            yield return null;
        }
        OnFinish();
    }
}
