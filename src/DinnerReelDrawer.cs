/// <summary>
/// A reel drawer for dinner game
/// </summary>
public class DinnerReelDrawer : ReelDrawerSpinType1
{
    public DinnerReelDrawer()
    {
    }
    /// <summary>
    /// Queues the six ids in the order three, top, middle, bottom, one, two, not in parameter
    /// order.
    /// </summary>
    public void LoadIconsExt(int one, int two, int three, int top, int middle, int bottom)
    {
        IconsToLoad.Enqueue(three);
        IconsToLoad.Enqueue(top);
        IconsToLoad.Enqueue(middle);
        IconsToLoad.Enqueue(bottom);
        IconsToLoad.Enqueue(one);
        IconsToLoad.Enqueue(two);
    }
}
