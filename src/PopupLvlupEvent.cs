/*
 * Shows the level-up popup and keeps the queue waiting until PopupsManager.IsPopupShown goes
 * false; the flag is raised at construction, before the event starts.
 */
using System.Collections;
using UnityEngine;

public class PopupLvlupEvent : GameEvent {

    public PopupLvlupEvent() {
        PopupsManager.IsPopupShown = true;
    }
    
    public override void StartEvent() {
        OnStart();
        PopupsManager.ShowLvlupPopup();
    }

    public override IEnumerable NextFrame() {
        while (IsActive) {
            if (!PopupsManager.IsPopupShown) {
                IsActive = false;
            }
            yield return null;
        }
        OnFinish();
    }
}
