/*
 * Shows icons on the Odissey static reels from a 5 by 3 rail grid. Every cell holding 0 or 1
 * activates its static reel and icon drawer and sets that icon id, while cells with other values
 * leave the static reels unchanged. NextFrame finishes after a single frame.
 */
using System.Collections;
using UnityEngine;


public class OdisseySpecialLockIconEvent : GameEvent
{
	private readonly OdisseyGraphicsDrawer _odisseyGraphicsDrawer;
	private readonly int[,] _rails;

	public OdisseySpecialLockIconEvent(int[,] railData)
	{
		_odisseyGraphicsDrawer = (OdisseyGraphicsDrawer)GraphicsDrawerBase.Instance;
        _rails = railData;
	}

    public override void StartEvent()
	{
		OnStart();

        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (_rails[i, j] == 1 || _rails[i, j] == 0)
                {
                    _odisseyGraphicsDrawer.StaticReels[i].gameObject.SetActive(true);
                    _odisseyGraphicsDrawer.StaticReels[i].IconDrawers[j].gameObject.SetActive(true);
                    _odisseyGraphicsDrawer.StaticReels[i].IconDrawers[j].SetIcon(_rails[i, j]);
                }
            }
        }
	}

	public override IEnumerable NextFrame()
	{
		yield return null;
		OnFinish();
	}
}
