// Own helper (static): a screen size as its reduced aspect ratio, e.g. 2048 x 1536 as 4:3.
using UnityEngine;

public static class AspectRatio
{
	public static Vector2 GetAspectRatio(int width, int height, bool debug)
	{
		int divisor = AspectRatio.GreatestCommonDivisor(width, height);
		Vector2 ratio = divisor == 0 ? new Vector2(width, height) : new Vector2(width / divisor, height / divisor);
		if (debug)
		{
			Debug.Log("Aspect ratio of " + width + "x" + height + " is " + ratio.x + ":" + ratio.y);
		}
		return ratio;
	}

	private static int GreatestCommonDivisor(int a, int b)
	{
		a = System.Math.Abs(a);
		b = System.Math.Abs(b);
		while (b != 0)
		{
			int rest = a % b;
			a = b;
			b = rest;
		}
		return a;
	}
}
