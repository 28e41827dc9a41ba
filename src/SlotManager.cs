/// <summary>
/// Maps slot names to one-based ids by their array position ("odissey" gives 2), with -1 for
/// unknown names. CurrentSlot starts at -1.
/// </summary>
public static class SlotManager
{
	public static readonly string[] SlotNames = {
			"farraoh",
			"odissey",
			"dinner",
			"west",
			"miami",
			"christmas",
			"nfl",
			"valentine",
			"patrick",
			"pirates",
			"camelot",
			"beerfest",
            "zombie"
	};

	public static int CurrentSlot = -1;

	public static int GetSlotIdByName(string slotname)
	{
		return System.Array.IndexOf(SlotNames, slotname) == -1 ? -1 : System.Array.IndexOf(SlotNames, slotname) + 1;
	}
}
