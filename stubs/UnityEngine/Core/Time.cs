// Stand-in for UnityEngine.Time: simulated clock advanced by Engine.Frame (not a static class: src does `new Time()`).
namespace UnityEngine
{
	public class Time
	{
		private static float s_TimeScale = 1f;

		private static double s_Time;

		private static double s_Unscaled;

		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static float unscaledTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		public static float realtimeSinceStartup { get; internal set; }

		public static float timeSinceLevelLoad
		{
			get
			{
				return time - Engine.s_LevelLoadTime;
			}
		}

		public static int frameCount { get; internal set; }

		public static float fixedDeltaTime { get; set; }

		public static float fixedTime { get; internal set; }

		public static float smoothDeltaTime
		{
			get
			{
				// Returns deltaTime unsmoothed, unlike Unity, which averages recent frames.
				return deltaTime;
			}
		}

		public static float maximumDeltaTime { get; set; }

		public static int captureFramerate { get; set; }

		public static float timeScale
		{
			get
			{
				return s_TimeScale;
			}
			set
			{
				s_TimeScale = value < 0f ? 0f : value;
			}
		}

		static Time()
		{
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 0.3333333f;
		}

		internal static void ResetClock()
		{
			s_Time = 0.0;
			s_Unscaled = 0.0;
			time = 0f;
			deltaTime = 0f;
			unscaledTime = 0f;
			unscaledDeltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			Input.s_PressFrame = -1;
			fixedTime = 0f;
			s_TimeScale = 1f;
		}

		internal static void Advance(float dt)
		{
			s_Unscaled += dt;
			s_Time += (double)dt * s_TimeScale;
			unscaledDeltaTime = dt;
			unscaledTime = (float)s_Unscaled;
			// Simulated rather than wall-clock time, and fixedTime follows time instead of
			// stepping by fixedDeltaTime as in Unity.
			realtimeSinceStartup = (float)s_Unscaled;
			deltaTime = dt * s_TimeScale;
			time = (float)s_Time;
			fixedTime = time;
			frameCount++;
		}
	}
}
