/*
 * Hides every icon drawer on all Odissey static reels and finishes after one frame. The static
 * reel objects themselves keep their active state.
 */
using System.Collections;
using UnityEngine;


public class OdisseySpecialReset : GameEvent
{
	private readonly OdisseyGraphicsDrawer _odisseyGraphicsDrawer;
	
	public OdisseySpecialReset()
	{
		_odisseyGraphicsDrawer = (OdisseyGraphicsDrawer)GraphicsDrawerBase.Instance;
	}

    public override void StartEvent()
	{
		OnStart();

        foreach (var reel in _odisseyGraphicsDrawer.StaticReels)
        {
            foreach (var icon in reel.IconDrawers)
            {
                icon.gameObject.SetActive(false); 
            }
        }
	}

	public override IEnumerable NextFrame()
	{
		yield return null;
		OnFinish();
	}
}
