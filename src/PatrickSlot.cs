/// <summary>
/// Sets slot number 8 on start and passes each spin result to the spin event, adding intrigue time
/// only when the intrigue check passes.
/// </summary>
public class PatrickSlot : SlotBase
{
	public override void  Start ()
	{
		base.Start();
		SlotManager.CurrentSlot = 8;
		DebugConsole.Log("My uID:" + UserData.Uid);
	}
	
	public override void SpinLogic()
	{
		bool intrigue = CheckIntrigueCondition(SpinResult.rails);
		
		if(intrigue) {
			CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, GraphicsDrawerBase.IntrigueTime, ReelWithBonusOrScatter, IsAdditionalIntriguePresent);
		} else {
			CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, 0f, -1, false);
		}
	}
}
