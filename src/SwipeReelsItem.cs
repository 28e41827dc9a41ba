/*
 * Spins the slot when a drag ends and stops a rotating reel on press, unless SlotBase reports an
 * intrigue.
 */
using DG.Tweening;
using UnityEngine;

public class SwipeReelsItem : MonoBehaviour
{
	public SlotBase Slot;

	public ReelDrawerBase Reel;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnDragStart()
	{
	}

	private void OnDragEnd()
	{
		DebugConsole.LogWarning("Spin when drag");
		Slot.StartSpinClick();
	}

	private void OnPress(bool isDown)
	{
		if (isDown && !Slot.IsIntriguePresent && Reel.IsRotating)
		{
			Reel.StopRotate();
		}
	}
}
