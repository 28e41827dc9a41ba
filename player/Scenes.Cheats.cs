// Scenes of the developer cheats and the legacy and test screens: the lobby's web/mobile switcher, the old lobby, the playtable, the demo bonus pick, the test screen.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The scene of the old lobby (lobbyMenu); no code loads it by name, the player loads it with "click Application.LoadLevel LegacyLobby".</summary>
	public const string LegacyLobbyScene = "LegacyLobby";

	static partial void RegisterCheats()
	{
		Engine.RegisterScene(LegacyLobbyScene, LegacyLobby);
		Engine.RegisterScene("Lobby3Dtest", Playtable);
		Engine.RegisterScene("Main_scene_new", DemoBonusPick);
		// The old lobby's stages: the slot scenes of odissey, dinner and west.
		Engine.RegisterScene("Odissey", () => Slot(1));
		Engine.RegisterScene("Dinner", () => Slot(2));
		Engine.RegisterScene("West", () => Slot(3));
		Engine.RegisterScene("UM_NotificationsExample", TestScreen);
		// WebUIChanger.MobileButtonClick opens this prefab like the other popups.
		Field("PopupsContainer.MobilePopup", typeof(RectTransform), typeof(TweenScale));
	}

	/// <summary>The web/mobile switcher: the fullscreen button it hides on mobile, and the arrows image its fullscreen toggle flips.</summary>
	static partial void FillLobbyCheats(Lobby lobby, Transform canvas)
	{
		WebUIChanger web = Add("WebUIChanger", canvas, typeof(WebUIChanger)).GetComponent<WebUIChanger>();
		web.FullScreenBtn = Add("FullScreenBtn", canvas, typeof(Image), typeof(Button));
		web.FullscreenArrowsImage = Add("FullscreenArrows", canvas, typeof(Image)).GetComponent<Image>();
	}

	/// <summary>The old lobby: its camera, NGUI labels, the four stage buttons (each with its lock child) and the cheat button.</summary>
	private static void LegacyLobby()
	{
		Common();
		Add("Camera", null, typeof(Camera));
		GameObject root = Add("UI Root", null);
		lobbyMenu menu = Add("lobbyMenu", root.transform, typeof(lobbyMenu)).GetComponent<lobbyMenu>();
		foreach (string label in new[] { "CoinsLabel", "PointsLabel", "LevelTag" })
		{
			Add(label, root.transform, typeof(UILabel));
		}
		menu.Levels = new System.Collections.Generic.List<GameObject>();
		UnityEngine.Events.UnityAction[] clicks = { menu.levelSelect, menu.Level2Click, menu.Level3Click, menu.Level4Click };
		for (int i = 0; i < clicks.Length; i++)
		{
			GameObject level = Add("Level" + (i + 1), root.transform, typeof(Image), typeof(Button));
			Add("Lock", level.transform);
			level.GetComponent<Button>().onClick.AddListener(clicks[i]);
			menu.Levels.Add(level);
		}
		Add("CheatLevel", root.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(menu.CheatLevelClick);
	}

	/// <summary>The 3D playtable test: its UI root with the menu, the vector camera and the main camera with its effects.</summary>
	private static void Playtable()
	{
		Common();
		Add("UI Root_Playtable", null, typeof(playtableMenu));
		Add("VectorCam", null, typeof(Camera));
		Add("Camera", null, typeof(Camera), typeof(IndieEffects));
	}

	/// <summary>The demo stage: the first bonus pick stage, with its collect button, and the slot-screen message window.</summary>
	private static void DemoBonusPick()
	{
		Common();
		touchDetectBonus pick = Add("BonusPick", null, typeof(touchDetectBonus)).GetComponent<touchDetectBonus>();
		pick.gameStage = 1;
		pick.collectBtn = Add("CollectButton", null, typeof(BoxCollider), typeof(UILabel));
		pick.collectBtn.GetComponent<BoxCollider>().enabled = false;
		Add("PopupMessage", null, typeof(UISprite), typeof(TweenScale), typeof(AudioSource), typeof(popupMessage));
	}

	/// <summary>The plugin test screen: the iOS purchase test with its output label, the Facebook status labels and the empty test scripts.</summary>
	private static void TestScreen()
	{
		Common();
		Add("iosNativeTest", null, typeof(iosNativeTest));
		Add("iosOUT", null, typeof(UILabel));
		Add("FBstatusTracker", null, typeof(FBstatusTracker));
		Add("Testings", null, typeof(Testings), typeof(TestAnimation));
	}
}
