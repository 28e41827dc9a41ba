/*
 * Waits for the Christmas drawer's door animation to end: the constructor raises
 * IsDoorsAnimationPlaying, and NextFrame polls that flag each frame, finishing one frame after
 * something else clears it.
 */
using System.Collections;
using UnityEngine;

public class ChristmasTapOnDoorEvent : GameEvent
{
	public readonly ChristmasGraphicsDrawer ChristmasGraphicsDrawer;

	public ChristmasTapOnDoorEvent()
	{
		ChristmasGraphicsDrawer = (ChristmasGraphicsDrawer) GraphicsDrawerBase.Instance;

		ChristmasGraphicsDrawer.IsDoorsAnimationPlaying = true;
	}

	public override void StartEvent()
	{
		OnStart();
	}

	public override IEnumerable NextFrame()
	{
		while (IsActive)
		{
			IsActive = ChristmasGraphicsDrawer.IsDoorsAnimationPlaying;
			yield return null;
		}
		OnFinish();
	}
}
