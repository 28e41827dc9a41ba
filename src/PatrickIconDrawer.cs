/// <summary>
/// Icon drawer that uses IconDrawerBase behaviour unchanged for this slot.
/// </summary>
public class PatrickIconDrawer : IconDrawerBase
{
	
}
