/// <summary>
/// A barrel-slot reel that adds nothing to ReelDrawerSpinType1.
/// </summary>
public class BeerfestReelDrawer : ReelDrawerSpinType1
{
}
