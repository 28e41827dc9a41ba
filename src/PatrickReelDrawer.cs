/// <summary>
/// Reel drawer that uses ReelDrawerSpinType1 behaviour unchanged for this slot.
/// </summary>
public class PatrickReelDrawer : ReelDrawerSpinType1
{
}
