// Own int constants: slot ids compared with SlotManager.CurrentSlot beyond the thirteen slots of SlotManager.SlotNames (ids 1 to 13).
public static class SlotNames
{
	public const int Zeus = 14;
}
