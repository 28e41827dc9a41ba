/*
 * Holds game-wide static state: the current and previous GameState, cached references to the
 * active scene's canvas, dark background and win animations, and fullscreen handling for the web
 * player. ClearEveryReference nulls these cached objects and several singleton Instance fields so
 * they do not keep stale references. SwitchArrowsFullscreen only syncs the toggle icon with
 * Screen.fullScreen. ToggleFullScreen flips the mode, runs page JavaScript that restyles the
 * element with id "canvas", and swaps the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public enum GameState
{
	None,
	Lobby,
	Slot,
	RiscGame,
	Popup,
	BonusGame,
	Wheel
}

public static class GameManager
{
	/// <summary>
	/// Callers copy CurrentGameState here before overwriting it, as RiscController.Start does.
	/// </summary>
	public static GameState PreviousGameState;
	public static GameState CurrentGameState;
	public static GameObject CurrentDarkBG;
	public static GameObject CurrentDarkBGCanvas;
	public static GameObject CurrentFiveInARowAnimation;
	public static GameObject CurrentBonusGameAnimation;
	public static GameObject CurrentFreeSpinsAnimation;
	public static GameObject CurrentBigWinAnimation;
	public static SpinResult CurrentSpinResult;
	public static GameObject CurrentCanvasRoot;
	public static bool IsFullscreen;
	public static int OriginalScreenHeight;
	public static int OriginalScreenWidth;

	/// <summary>
	/// CurrentGameState, PreviousGameState, CurrentSpinResult and the screen fields are left
	/// untouched here.
	/// </summary>
	public static void ClearEveryReference()
	{
		CurrentDarkBG = null;
		CurrentDarkBGCanvas = null;
		Lobby.Instance = null;
		LobbyGui.Instance = null;
		SlotBase.Instance = null;
		GraphicsDrawerBase.Instance = null;
		SlotGui.Instance = null;
		CurrentFiveInARowAnimation = null;
		CurrentBonusGameAnimation = null;
		CurrentFreeSpinsAnimation = null;
		CurrentBigWinAnimation = null;
		CurrentCanvasRoot = null;
		ScreenshotCamera.Instance = null;
	}

	public static void SwitchArrowsFullscreen(Image arrows, Sprite arrowsExpand, Sprite arrowsShrink)
	{
		if (Screen.fullScreen != true)
		{
			if ((arrows != null) && (arrowsShrink != null)) 
			{
				arrows.sprite = arrowsExpand;
			}
		}
		else
		{
            if ((arrows != null) && (arrowsExpand != null))
            {
                arrows.sprite = arrowsShrink;
            }
		}
	}

	public static void ToggleFullScreen(Image arrows, Sprite arrowsExpand, Sprite arrowsShrink)
	{
		// The first script lifts the canvas size caps to 100%; the second restores a fixed
		// viewport-relative size with centering. Each reassigns window.onresize and calls it once,
		// so the style applies at once and on later resizes.
		string js_resize =
			"\r\n        window.onresize = function() {\r\n        var unityiframe = document.getElementById(\"canvas\");\r\n        unityiframe.style.maxHeight= \"100%\";\r\n        unityiframe.style.maxWidth= \"100%\";\r\n}\r\nwindow.onresize();\r\n";
		string js_resize_back =
			"\r\n        window.onresize = function() {\r\n        var unityiframe = document.getElementById(\"canvas\");\r\n        unityiframe.style.width= \"100vw\";\r\n        unityiframe.style.height= \"69.25vw\";\r\n        unityiframe.style.maxHeight= \"100vh\";\r\n        unityiframe.style.maxWidth= \"144.44vh\";\r\n        unityiframe.style.margin= \"auto\";\r\n        unityiframe.style.position= \"absolute\";\r\n}\r\nwindow.onresize();\r\n";

		// The branch reads the current mode, so each call flips it; after entering fullscreen the
		// icon shows the shrink sprite, after leaving it the expand sprite.
		if (Screen.fullScreen == false)
		{
			Screen.fullScreen = true;
			Application.ExternalEval(js_resize);
			arrows.sprite = arrowsShrink;
		}
		else
		{
			Screen.fullScreen = false;
			Application.ExternalEval(js_resize_back);
			arrows.sprite = arrowsExpand;
		}
	}
}
