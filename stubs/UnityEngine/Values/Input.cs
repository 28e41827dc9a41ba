// Stand-in for UnityEngine.Input, KeyCode, Touch, TouchPhase and Cursor: nothing is touched; the mouse goes down only where the player taps (the player's input comes as commands).
using System;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum CursorMode
	{
		Auto,
		ForceSoftware
	}

	public enum CursorLockMode
	{
		None,
		Locked,
		Confined
	}

	public static class Cursor
	{
		public static bool visible { get; set; }
		public static CursorLockMode lockState { get; set; }

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}

	public static class Input
	{
		public static bool multiTouchEnabled { get; set; }
		public static bool simulateMouseWithTouches { get; set; }

		/// <summary>Where the player last tapped, in screen pixels.</summary>
		public static Vector3 mousePosition { get; private set; }

		/// <summary>The frame in which the left button goes down; it comes up in the next one.</summary>
		internal static int s_PressFrame = -1;

		/// <summary>The player's tap at a screen point: the left button goes down there in the next frame.</summary>
		public static void Press(Vector3 screenPosition)
		{
			mousePosition = screenPosition;
			s_PressFrame = Time.frameCount + 1;
		}
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		/// <summary>
		/// anyKey and anyKeyDown stay false even in a tapped frame, whereas Unity counts mouse
		/// buttons as keys for both.
		/// </summary>
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static bool mousePresent { get { return false; } }
		public static bool touchSupported { get { return false; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static string inputString { get { return ""; } }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		/// <summary>
		/// Always false here, even in the frame that GetMouseButtonDown reports a tap. In Unity,
		/// GetMouseButton is true for every frame the button is held, starting with the down frame.
		/// </summary>
		public static bool GetMouseButton(int button) { return false; }
		/// <summary>
		/// A tap pressed while Time.frameCount is 10 sets s_PressFrame to 11. Button 0 then reads
		/// down in frame 11 and up in frame 12, and other buttons never change. Unity reports the
		/// real device state instead.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == s_PressFrame; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Time.frameCount == s_PressFrame + 1; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKey(string name) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKeyUp(string name) { return false; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
	}
}
