// The slot scenes and the risk game: what SlotBase, SlotGui, the graphics, reel and icon drawers, the sound managers and the popups of a spin need.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

/// <summary>The objects of one slot scene as the builder made them, for the per-slot and per-group additions.</summary>
public class SlotScene
{
	/// <summary>Index of the slot in SlotManager.SlotNames (0 = farraoh).</summary>
	public int Index;
	public string Name;
	public Transform Canvas;
	/// <summary>The machine: the graphics drawer and its reels, outside the canvas as in the game.</summary>
	public Transform Machine;
	public SlotBase Slot;
	public SlotGui Gui;
	public GraphicsDrawerBase Drawer;
	public List<ReelDrawerBase> Reels = new List<ReelDrawerBase>();
	public CustomSlotGui Custom;
	public SlotSoundManager Sounds;
}

/// <summary>The classes one slot is made of: its SlotBase, drawers and sound manager.</summary>
public class SlotKind
{
	public Type Slot;
	public Type Drawer;
	public Type Reel;
	public Type Icon;
	public Type Sounds = typeof(SlotSoundManager);
	/// <summary>Icon drawers per reel: rows 1..3 are seen, the others roll in and out.</summary>
	public int IconsPerReel = 6;

	public SlotKind(Type slot, Type drawer, Type reel, Type icon)
	{
		Slot = slot;
		Drawer = drawer;
		Reel = reel;
		Icon = icon;
	}
}

public static partial class Scenes
{
	/// <summary>The classes of each slot, by index in SlotManager.SlotNames; another group may change an entry before the scene loads.</summary>
	public static readonly SlotKind[] SlotKinds =
	{
		new SlotKind(typeof(FaraohSlot), typeof(FaraohGraphicsDrawer), typeof(FaraohReelDrawer), typeof(FaraohIconDrawer)),
		new SlotKind(typeof(OdisseySlot), typeof(OdisseyGraphicsDrawer), typeof(OdisseyReelDrawer), typeof(OdisseyIconDrawer)),
		new SlotKind(typeof(DinnerSlot), typeof(DinnerGraphicsDrawer), typeof(DinnerReelDrawer), typeof(DinnerIconDrawer)),
		new SlotKind(typeof(assets.Scripts.WestSlot), typeof(WestGraphicsDrawer), typeof(WestReelDrawer), typeof(WestIconDrawer)),
		new SlotKind(typeof(MiamiSlot), typeof(MiamiGraphicsDrawer), typeof(MiamiReelDrawer), typeof(MiamiIconDrawer)) { Sounds = typeof(MiamiSlotSoundManager) },
		new SlotKind(typeof(ChristmasSlot), typeof(ChristmasGraphicsDrawer), typeof(ChristmasReelDrawer), typeof(ChristmasIconDrawer)),
		new SlotKind(typeof(NFLSlot), typeof(NFLGraphicsDrawer), typeof(NFLReelDrawer), typeof(NFLIconDrawer)),
		new SlotKind(typeof(ValentineSlot), typeof(ValentineGraphicsDrawer), typeof(ValentineReelDrawer), typeof(ValentineIconDrawer)),
		new SlotKind(typeof(PatrickSlot), typeof(PatrickGraphicsDrawer), typeof(PatrickReelDrawer), typeof(PatrickIconDrawer)),
		new SlotKind(typeof(PiratesSlot), typeof(PiratesGraphicsDrawer), typeof(PiratesReelDrawer), typeof(PiratesIconDrawer)),
		new SlotKind(typeof(CamelotSlot), typeof(CamelotGraphicsDrawer), typeof(CamelotReelDrawer), typeof(CamelotIconDrawer)),
		new SlotKind(typeof(BeerfestSlot), typeof(BeerfestGraphicsDrawer), typeof(BeerfestReelDrawer), typeof(BeerfestIconDrawer)),
		new SlotKind(typeof(assets.Scripts.ZombieSlot), typeof(ZombieGraphicsDrawer), typeof(ZombieReelDrawer), typeof(ZombieIconDrawer))
	};

	/// <summary>Additions run at the end of every slot scene, after the shared objects (another group adds its own here).</summary>
	public static readonly List<Action<SlotScene>> SlotFillers = new List<Action<SlotScene>>();

	/// <summary>Additions run at the end of one slot's scene, by slot index.</summary>
	public static readonly Dictionary<int, Action<SlotScene>> SlotFillersBySlot = new Dictionary<int, Action<SlotScene>>();

	/// <summary>Pay lines of the server stand-in (25, of which a player plays up to 20): one line sprite each.</summary>
	private const int SlotLines = 25;

	/// <summary>The slot buttons SlotGui wires and locks: each an Image with a Button, named after its field.</summary>
	private static readonly string[] SlotButtons =
	{
		"GUI_DoubleButton", "GUI_MaxBet", "GUI_DecBet", "GUI_IncBet", "GUI_DecLines", "GUI_IncLines", "GUI_Boost",
		"GUI_BuyCoins", "GUI_Gems", "GUI_Lobby", "GUI_Paytable", "GUI_Achievements", "GUI_Options", "GUI_BuyBoosters",
		"GUI_X2", "GUI_X3", "GUI_X4", "GUI_X5", "GUI_X2Active", "GUI_X3Active", "GUI_X4Active", "GUI_X5Active",
		"GUI_X2AddBoosters", "GUI_X3AddBoosters", "GUI_X4AddBoosters", "GUI_X5AddBoosters", "GUI_SocialMobile"
	};

	static partial void RegisterSlotScenes()
	{
		for (int i = 0; i < SlotManager.SlotNames.Length; i++)
		{
			int index = i;
			Engine.RegisterScene(SlotManager.SlotNames[i], () => Slot(index));
		}
		Engine.ArrayLengths["GraphicsDrawerBase.WinLines"] = SlotLines;
		// The glow put on a winning icon, and a digit of the big-win and free-spins counters.
		Field("WinGlow.GlowStatic", typeof(SpriteRenderer));
		Field("WinGlow.GlowAnimated", typeof(SpriteRenderer), typeof(AnimationDrawer));
		Field("BigWinAnimation.DigitPrefab", typeof(SpriteRenderer));
		Field("FreeSpinsAnimation.DigitPrefab", typeof(SpriteRenderer));
		// The popups of a spin, each with its script, its localizer and the TweenScale that opens and closes it.
		Field("PopupsContainer.LevelUpPopup", typeof(LevelUpPopup), typeof(LevelUpLocalizer), typeof(TweenScale));
		Field("PopupsContainer.FreeSpinsEndPopup", typeof(FreeSpinsEndPopup), typeof(FreeSpinsCompleteLocalizer), typeof(TweenScale));
		Field("PopupsContainer.NewLocationPopup", typeof(NewLocationPopup), typeof(UnlockSlotLocalizer), typeof(TweenScale));
		Field("PopupsContainer.AchievementPopup", typeof(Achievement), typeof(AchievementLocalizer), typeof(TweenScale));
		// The paytable: three pages, the first one shown, and its texts.
		Engine.RegisterPrefab("CustomSlotGui.PaytablePrefab", go =>
		{
			PaytableController paytable = go.AddComponent<PaytableController>();
			go.AddComponent<PaytableLocalizer>().Resources = new TextAsset(PaytableTexts);
			go.AddComponent<TweenScale>();
			paytable.Pages = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				paytable.Pages[i] = Add("Page" + (i + 1), go.transform);
				paytable.Pages[i].SetActive(i == 0);
			}
		});
		Engine.RegisterScene("risk_game_new", RiskGame);
	}

	/// <summary>Builds the scene of slot <paramref name="index"/> from SlotKinds[index], then runs the fillers.</summary>
	public static SlotScene Slot(int index)
	{
		return Slot(index, SlotKinds[index]);
	}

	/// <summary>Builds a slot scene with these classes: everything every slot shares, then the fillers.</summary>
	public static SlotScene Slot(int index, SlotKind kind)
	{
		Common();
		SlotScene scene = new SlotScene { Index = index, Name = SlotManager.SlotNames[index] };
		scene.Canvas = GameObject.Find("Canvas").transform;

		// The machine: drawer, five reels of icons stacked bottom (Number 0) to top.
		GameObject machine = Add("Machine", null, kind.Drawer);
		scene.Machine = machine.transform;
		scene.Drawer = (GraphicsDrawerBase)machine.GetComponent(kind.Drawer);
		scene.Drawer.SlotName = scene.Name;
		scene.Drawer.MaxLines = SlotLines;
		for (int r = 0; r < 5; r++)
		{
			GameObject reel = Add("Reel" + (r + 1), machine.transform, kind.Reel, typeof(Animation));
			ReelDrawerBase drawer = (ReelDrawerBase)reel.GetComponent(kind.Reel);
			drawer.ReelAnchor = Anchor(reel, drawer);
			// The near-miss frame over the reel, shown while it keeps turning.
			drawer.IntrigueObject = Add("Intrigue" + (r + 1), reel.transform);
			drawer.IntrigueObject.SetActive(false);
			drawer.IntrigueObjectScaled = drawer.IntrigueObject;
			drawer.Number = r;
			drawer.Speed = 1000f;
			drawer.IconDrawers = new IconDrawerBase[kind.IconsPerReel];
			for (int n = 0; n < kind.IconsPerReel; n++)
			{
				GameObject icon = Add("Icon" + (r + 1) + "_" + n, reel.transform, typeof(SpriteRenderer), typeof(AnimationDrawer), kind.Icon, typeof(WinGlow));
				// The glows shown on a win are made from the prefabs when needed.
				WinGlow glow = icon.GetComponent<WinGlow>();
				glow.ActiveGlowStatic = None();
				glow.ActiveGlowAnimated = None();
				icon.transform.localPosition = new Vector3(0f, n * 100f, 95f);
				IconDrawerBase iconDrawer = (IconDrawerBase)icon.GetComponent(kind.Icon);
				iconDrawer.Number = n;
				iconDrawer.ReelDrawer = drawer;
				drawer.IconDrawers[n] = iconDrawer;
			}
			scene.Reels.Add(drawer);
		}
		scene.Drawer.ReelDrawers = scene.Reels.ToArray();
		// Line multipliers belong to the slots that have them.
		scene.Drawer.LineMultiplier = new GameObject[0];
		Add("WinLabelCurrentLine", machine.transform, typeof(TextMeshPro)).SetActive(false);
		// The number at the end of each pay line, dimmed or hidden while another line wins: a sprite, on Christmas a text.
		Type lineNumber = kind.Drawer == typeof(ChristmasGraphicsDrawer) ? typeof(Text) : typeof(SpriteRenderer);
		for (int n = 1; n <= SlotLines; n++)
		{
			Add("LineNumber" + n, machine.transform, lineNumber);
		}
		// The celebrations over the machine: big win, five in a row, free spins and bonus game.
		// Each shows its hidden root while it plays; tapping the big win while it counts up skips to the end.
		scene.Drawer.BigWinAnimation = Overlay(machine.transform, "BigWin", typeof(BigWinAnimation), typeof(BoxCollider2D), typeof(BigWinPressed));
		// The camera BigWinPressed casts its ray from.
		Add("GameCamera", null, typeof(Camera));
		scene.Drawer.FiveInARowAnimation = Overlay(machine.transform, "FiveInARow", typeof(FiveInARowAnimation));
		scene.Drawer.FreeSpinsAnimation = Overlay(machine.transform, "FreeSpins", typeof(FreeSpinsAnimation));
		scene.Drawer.BonusGameAnimation = Overlay(machine.transform, "BonusGame", typeof(BonusGameAnimation));

		// The camera that takes the picture shown while a bonus game or the risk game loads.
		Add("ScreenshotCamera", null, typeof(Camera), typeof(ScreenshotCamera));

		// The slot's panel: its buttons, labels and booster panel.
		GameObject gui = Add("SlotGui", scene.Canvas, typeof(SlotGui), typeof(XPBarController), typeof(CustomSlotGui));
		scene.Gui = gui.GetComponent<SlotGui>();
		scene.Custom = gui.GetComponent<CustomSlotGui>();
		scene.Gui.BG = Add("BG", null, typeof(SpriteRenderer));
		Add("GUI_Spin", gui.transform, typeof(Image), typeof(Button), typeof(EventTrigger));
		foreach (string name in SlotButtons)
		{
			Add(name, gui.transform, typeof(Image), typeof(Button));
		}
		scene.Gui.GUI_DoubleButton = gui.transform.Find("GUI_DoubleButton").GetComponent<Button>();
		scene.Gui.GUI_DoubleButton.gameObject.SetActive(false);
		GameObject boosters = Add("GUI_BoosterPanel", gui.transform);
		boosters.SetActive(false);
		scene.Gui.AllSales = new List<GameObject>();
		foreach (string sale in Sales)
		{
			GameObject tab = Add(sale + "SaleTab", gui.transform, typeof(Image), typeof(Button));
			tab.SetActive(false);
			SaleTab(tab, sale);
			scene.Gui.AllSales.Add(tab);
		}
		// The top panel the offers loader puts the running offer's tab on.
		Add("TopPanel", gui.transform, typeof(RectTransform)).tag = "TopPanel";
		Add("OffersLoader", null, typeof(OffersLoader));

		// The slot logic and its sounds. It starts after the panel, so the risk game's win that
		// SlotBase.Start shows is not cleared by SlotGui.Start setting the balance again.
		GameObject slot = Add("Slot", null, kind.Slot);
		scene.Slot = (SlotBase)slot.GetComponent(kind.Slot);
		scene.Slot.CanvasRoot = scene.Canvas.gameObject;
		scene.Slot.CustomGUI = scene.Custom;
		scene.Sounds = (SlotSoundManager)Add("SlotSounds", null, typeof(AudioSource), kind.Sounds).GetComponent(kind.Sounds);
		scene.Slot.SlotSounds = scene.Sounds;
		scene.Slot.DarkBG = Add("DarkBG", null, typeof(SpriteRenderer));
		scene.Slot.DarkBG.SetActive(false);
		scene.Slot.DarkBGCanvas = Add("DarkBGCanvas", scene.Canvas, typeof(Image));
		scene.Slot.DarkBGCanvas.SetActive(false);

		foreach (Action<SlotScene> filler in SlotFillers)
		{
			filler(scene);
		}
		Action<SlotScene> own;
		if (SlotFillersBySlot.TryGetValue(index, out own))
		{
			own(scene);
		}
		return scene;
	}

	/// <summary>English texts of the paytable (its localizer reads them from its own text asset).</summary>
	private const string PaytableTexts = "{\"eng\": {\"Paytable\": \"Paytable\", \"Bonus\": \"Bonus\", \"Scatter\": \"Scatter\", \"Wild\": \"Wild\", \"Special\": \"Special\", "
		+ "\"BonusDescr\": \"3 bonus icons start the bonus game\", \"ScaterDescr\": \"Scatters pay anywhere\", \"FreeSpins\": \"free spins\", "
		+ "\"WildDescr\": \"Wild stands in for every icon but bonus and scatter\", \"BackToGame\": \"Back to game\", \"Paylines\": \"Paylines\"}}";

	/// <summary>English texts of the risk game (its localizer reads them from its own text asset).</summary>
	private const string RiskTexts = "{\"eng\": {\"Total\": \"Total winnings\", \"Back\": \"Back\", \"GambleUp\": \"Gamble up to <N> times\", \"Red\": \"Red\", \"Black\": \"Black\", "
		+ "\"TakeWin1\": \"Take\", \"TakeWin2\": \"win\"}}";

	/// <summary>The risk (double-up) card game: its controller, buttons, stake labels, the four cards of the history and the camera that takes the picture on the way back.</summary>
	private static void RiskGame()
	{
		Common();
		Transform canvas = GameObject.Find("Canvas").transform;
		RiscController risk = Add("RiscController", null, typeof(AudioSource), typeof(RiscController)).GetComponent<RiscController>();
		risk.AudioSource = risk.GetComponent<AudioSource>();
		foreach (string name in new[] { "RedButton", "BlackButton", "SpadeButton", "HeartButton", "DiamondButton", "ClubButton", "TakeWinButton", "BackButton" })
		{
			// Take-win shows once a guess is won; back is there until then.
			Add(name, canvas, typeof(Image), typeof(Button)).SetActive(name != "TakeWinButton");
		}
		risk.ObjectsToDestroy = new List<GameObject>();
		risk.OpenedCards = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			risk.OpenedCards[i] = Add("OpenedCard" + (i + 1), null, typeof(SpriteRenderer));
		}
		foreach (string name in new[] { "UpGlow", "DownGlow1", "DownGlow2" })
		{
			Add(name, canvas, typeof(Image), typeof(GUIAnimationDrawer)).SetActive(false);
		}
		Add("RiscLocalizer", canvas, typeof(RiscLocalizer)).GetComponent<RiscLocalizer>().Resources = new TextAsset(RiskTexts);
		Add("ScreenshotCamera", null, typeof(Camera), typeof(ScreenshotCamera));
	}

	/// <summary>A celebration over the machine: its animation component, and its root (with the root's components) hidden until it plays.</summary>
	private static GameObject Overlay(Transform machine, string name, Type animation, params Type[] root)
	{
		GameObject overlay = Add(name + "Animation", machine, animation);
		GameObject shown = Add(name, overlay.transform, root);
		shown.SetActive(false);
		((NotificationAnimation)overlay.GetComponent(animation)).NotificationRoot = shown;
		return overlay;
	}

	/// <summary>The anchor that plays the reel's start and stop animations, of the type its spin kind needs.</summary>
	private static ReelAnchorBase Anchor(GameObject reel, ReelDrawerBase drawer)
	{
		GameObject anchor = Add("Anchor", reel.transform, typeof(Animation));
		if (drawer is ReelDrawerSpinType2)
		{
			ReelAnchorType2 type2 = anchor.AddComponent<ReelAnchorType2>();
			type2.ReelDrawer = (ReelDrawerSpinType2)drawer;
			return type2;
		}
		if (drawer is ReelDrawerSpinType3)
		{
			ReelAnchorType3 type3 = anchor.AddComponent<ReelAnchorType3>();
			type3.ReelDrawer = (ReelDrawerSpinType3)drawer;
			return type3;
		}
		ReelAnchorType1 type1 = anchor.AddComponent<ReelAnchorType1>();
		type1.ReelDrawer = drawer as ReelDrawerSpinType1;
		return type1;
	}

	/// <summary>A reference the scene leaves empty (Unity's "None"): a destroyed object, which reads as null in the game's code and is not filled with a placeholder.</summary>
	private static GameObject None()
	{
		GameObject go = new GameObject("None");
		UnityEngine.Object.DestroyImmediate(go);
		return go;
	}
}
