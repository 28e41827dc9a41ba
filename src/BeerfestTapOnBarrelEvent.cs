/*
 * Holds the event queue while the Beerfest drawer's barrel animation plays: construction raises
 * the drawer's flag, and each frame copies it into IsActive until it clears.
 */
using System.Collections;
using UnityEngine;

public class BeerfestTapOnBarrelEvent : GameEvent {
    public readonly BeerfestGraphicsDrawer BeerfestGraphicsDrawer;

    public BeerfestTapOnBarrelEvent() {
        BeerfestGraphicsDrawer = (BeerfestGraphicsDrawer) GraphicsDrawerBase.Instance;
        BeerfestGraphicsDrawer.IsBarrelAnumationPlaying = true;
    }

    public override IEnumerable NextFrame() {
        while (IsActive) {
            IsActive = BeerfestGraphicsDrawer.IsBarrelAnumationPlaying;
            yield return null;
        }
        OnFinish();
    }
}
