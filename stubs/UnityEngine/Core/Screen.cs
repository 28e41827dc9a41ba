// Stand-in for UnityEngine.Screen, Resolution, ScreenOrientation, SleepTimeout and Handheld: a fixed 1920x1080 screen kept as state.
using System;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation,
		Landscape = 3
	}

	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }

		public int refreshRate { get; set; }

		public override string ToString()
		{
			return width + " x " + height + " @ " + refreshRate + "Hz";
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;

		public const int SystemSetting = -2;
	}

	public sealed class Screen
	{
		public static int width { get; internal set; }

		public static int height { get; internal set; }

		public static float dpi { get; set; }

		public static bool fullScreen { get; set; }

		public static ScreenOrientation orientation { get; set; }

		public static int sleepTimeout { get; set; }

		public static bool autorotateToPortrait { get; set; }

		public static bool autorotateToPortraitUpsideDown { get; set; }

		public static bool autorotateToLandscapeLeft { get; set; }

		public static bool autorotateToLandscapeRight { get; set; }

		public static bool showCursor { get; set; }

		static Screen()
		{
			width = 1920;
			height = 1080;
			dpi = 160f;
			orientation = ScreenOrientation.LandscapeLeft;
			sleepTimeout = SleepTimeout.SystemSetting;
			showCursor = true;
		}

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = width;
				r.height = height;
				r.refreshRate = 60;
				return r;
			}
		}

		public static Resolution[] resolutions
		{
			get
			{
				// Holds only the current resolution, unlike Unity, which lists the modes the
				// display supports.
				return new Resolution[] { currentResolution };
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		/// <summary>
		/// preferredRefreshRate is ignored and currentResolution always reports 60 Hz; the size
		/// applies at once, unlike Unity, which switches when the frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			SetResolution(width, height, fullscreen);
		}
	}

	public sealed class Handheld
	{
		public static void Vibrate()
		{
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}

		public static bool use32BitDisplayBuffer { get; set; }
	}
}
