// Own enum: slot ids for UserData.LoadedSlots beyond the thirteen slots of SlotManager.SlotNames (ids 1 to 13).
public enum SlotType
{
	VegasSpinner = 15
}
