/*
 * Passes a server spin result to the current spin event and, for respins, queues a replay of each
 * intermediate reel state. Every respin state is followed by a reel-lock event and an icon-lock
 * event, and the sequence ends with OdisseySpecialReset. Ordinary spins go straight to the spin
 * event, with intrigue timing only when CheckIntrigueCondition passes.
 */
using UnityEngine;

public class OdisseySlot : SlotBase
{
	public override void  Start ()
	{
		base.Start();
		SlotManager.CurrentSlot = 1;
		DebugConsole.Log("My uID:" + UserData.Uid);
	}
	
	public override void SpinLogic()
	{
		if(SpinResult.Respin) {
			// The spin itself shows Spins[0], and each later state becomes a 1-second SpinEvent.
			// Three Spins plus rails give four visible states.
			CurrentSpinAsyncEvent.SetSpinResult(SpinResult.Spins[0], false, 0f, -1, false);
			VisualEventsQueue.AddEvent(new OdisseySpecialLockReelEvent(0));
			VisualEventsQueue.AddEvent(new OdisseySpecialLockIconEvent(SpinResult.Spins[0]));

			for(int i = 1; i < SpinResult.Spins.Length; i++) {
				VisualEventsQueue.AddEvent(new SpinEvent(1f, SpinResult.Spins[i]));
				VisualEventsQueue.AddEvent(new OdisseySpecialLockReelEvent(0));
				VisualEventsQueue.AddEvent(new OdisseySpecialLockIconEvent(SpinResult.Spins[i]));
			}

			VisualEventsQueue.AddEvent(new SpinEvent(1f, SpinResult.rails));
			VisualEventsQueue.AddEvent(new OdisseySpecialLockReelEvent(0));
			VisualEventsQueue.AddEvent(new OdisseySpecialLockIconEvent(SpinResult.rails));
			VisualEventsQueue.AddEvent(new OdisseySpecialReset());
		} else {
			bool intrigue = CheckIntrigueCondition(SpinResult.rails);
			
			if(intrigue) {
				CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, GraphicsDrawerBase.IntrigueTime, ReelWithBonusOrScatter, IsAdditionalIntriguePresent);
			} else {
				CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, 0f, -1, false);
			}
		}
	}
}
