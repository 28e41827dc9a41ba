// Stand-in for NGUI's NGUIMath helpers (only RepeatIndex is used).
public static class NGUIMath
{
	// Wraps an index into the range 0..max-1.
	public static int RepeatIndex(int val, int max)
	{
		if (max < 1)
		{
			return 0;
		}
		int index = val % max;
		return index < 0 ? index + max : index;
	}
}
