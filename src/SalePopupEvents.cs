/*
 * Three sale popup events, each showing its popup and holding the queue until
 * PopupsManager.IsPopupShown goes false. The all-slots and NFL events raise that flag at
 * construction; the common event raises it only at start and only when a sale name is set. The NFL
 * event also records that it was shown this session and clears the lobby start reference.
 */
using System.Collections;
using UnityEngine;

public class AllSlotsSaleEvent : GameEvent {
    
    
    public AllSlotsSaleEvent() {
        // The flag is set when the event is created, not when it starts, so it is already true
        // while the event sits in the queue.
        PopupsManager.IsPopupShown = true;
    }

    public override void StartEvent() {
        OnStart();
        PopupsManager.ShowFreeSlotsSale();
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

public class NFLSalePopupEvent : GameEvent {

    public NFLSalePopupEvent() {
        PopupsManager.IsPopupShown = true;
    }
    
    public override void StartEvent() {
        OnStart();
        PopupsManager.ShowNFLSalePopUp();
        UserData.ThisSessionNFLShown = true;
        LobbyGui.LobbyGUIStart = null;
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

public class CommonSalePopupEvent : GameEvent {
    /// <summary>
    /// Must be set before the event starts; left empty, no popup is shown and the event ends on its
    /// first step.
    /// </summary>
    public string saleName = string.Empty;

    public CommonSalePopupEvent() {
        
    }

    public override void StartEvent() {
        OnStart();
        if (saleName != string.Empty) {
            PopupsManager.IsPopupShown = true;
            PopupsManager.ShowSalePopup(saleName);
        }
        else {
            IsActive = false;
        }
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
