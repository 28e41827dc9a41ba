/*
 * Switches on every icon drawer of one Odissey static reel, chosen by index in the constructor,
 * and finishes one frame later. The reel's own game object is not activated here.
 */
using System.Collections;
using UnityEngine;

public class OdisseySpecialLockReelEvent : GameEvent
{
	private readonly OdisseyGraphicsDrawer _odisseyGraphicsDrawer;
    private readonly int _reelToLock;

	public OdisseySpecialLockReelEvent(int numReel)
	{
		_odisseyGraphicsDrawer = (OdisseyGraphicsDrawer)GraphicsDrawerBase.Instance;
        _reelToLock = numReel;
	}

    public override void StartEvent()
	{
		OnStart();

        foreach (var icon in _odisseyGraphicsDrawer.StaticReels[_reelToLock].IconDrawers)
        {
            icon.gameObject.SetActive(true);
        }
	}

	public override IEnumerable NextFrame()
	{
		yield return null;
		OnFinish();
	}
}
