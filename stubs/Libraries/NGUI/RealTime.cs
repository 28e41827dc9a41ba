// Stand-in for NGUI's RealTime helper: the simulated real time of the engine stand-in.
using UnityEngine;

public static class RealTime
{
	public static float time
	{
		get
		{
			return Time.realtimeSinceStartup;
		}
	}

	public static float deltaTime
	{
		get
		{
			return Time.unscaledDeltaTime;
		}
	}
}
