/// <summary>
/// Reel drawer that uses ReelDrawerSpinType1 behaviour unchanged for this slot.
/// </summary>
public class ValentineReelDrawer : ReelDrawerSpinType1
{

}
