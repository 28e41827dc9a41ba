/*
 * Event that asks the West slot to show a wild cut on the icon at the given reel and position,
 * then yields a single frame.
 */
using System.Collections;
using UnityEngine;
using assets.Scripts;

public class WestWildSpecialLockIconEvent : GameEvent
{
    private readonly int _iconReel;
    private readonly int _iconPosition;

    public WestWildSpecialLockIconEvent(int iconReel, int iconPosition)
    {
        _iconReel = iconReel;
        _iconPosition = iconPosition;
    }

    public override void StartEvent()
    {
        IsActive = true;
        ((WestSlot)SlotBase.Instance).ShowWildCut(_iconReel, _iconPosition);
    }

    public override IEnumerable NextFrame()
    {
        yield return null;
    }
}
