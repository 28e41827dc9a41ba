/// <summary>
/// A reel drawer for christmas game
/// </summary>
public class ChristmasReelDrawer : ReelDrawerSpinType1
{

    public ChristmasReelDrawer()
    {
    }
}
