/*
 * Shows the new-location popup for a location id, passing itself to PopupsManager, and waits until
 * its IsActive is cleared from outside before finishing.
 */
using System.Collections;

public class PopupNewLocationEvent : GameEvent {
    public readonly int LocationId;

    public PopupNewLocationEvent(int locationId) {
        LocationId = locationId;
    }
    
    public override void StartEvent() {
        OnStart();
        PopupsManager.ShowNewLocationPopup(LocationId, this);
    }

    public override IEnumerable NextFrame() {
        while (IsActive) {
            yield return null;
        }
        OnFinish();
    }
}
