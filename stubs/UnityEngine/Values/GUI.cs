// Stand-in for UnityEngine.GUI (immediate-mode GUI): draws nothing and no button is ever clicked.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public static bool enabled { get; set; }
		public static int depth { get; set; }
		public static Color color { get; set; }

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static bool Button(Rect position, Texture image)
		{
			return false;
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void Box(Rect position, string text)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}
}
