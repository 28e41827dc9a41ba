// The bonus scenes of christmas, nfl, valentine, patrick, pirates, camelot, beerfest and zombie: each stage script with its pickable objects, named as a player taps them, and what the scripts look up.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Stage scripts whose null AnimationDrawer / GUIAnimationDrawer fields get a drawer that can play: a sprite or image to draw on and a few one-shot frames.</summary>
	private static readonly HashSet<string> MoreBonusTypes = new HashSet<string>
	{
		"ChristmasStage1", "ChristmasStage3", "NFLStage1", "NFLStage2", "NFLStage3", "ValentineStage1", "PatrickStage1", "PatrickItemsContainer",
		"PiratesStage3", "CamelotStage", "BeerfestStage1", "ZombieStage1"
	};

	/// <summary>The texts these stages' localizers read (English).</summary>
	private const string MoreStageTexts = "{\"eng\":{\"TotalWinnigs\":\"Total winnings\",\"Collect\":\"Collect\",\"Hint1\":\"Pick one\",\"Hint1a\":\"Picks left: \",\"Hint1b\":\"\","
		+ "\"Pick1\":\"Multiplier up\",\"Multiplier\":\"Multiplier\",\"Pick\":\"Picks\",\"GameOver\":\"Game over\"}}";

	/// <summary>
	/// Registers the scene builders under their scene names, then wraps the placeholder factory,
	/// sets the array sizes the stage scripts index by, and registers the Patrick and Zombie prefab
	/// builders.
	/// </summary>
	static partial void RegisterMoreBonusStages()
	{
		Engine.RegisterScene("christmasBonusGame1", ChristmasStage1Scene);
		Engine.RegisterScene("christmasBonusGame2", ChristmasStage2Scene);
		Engine.RegisterScene("christmasBonusGame3", ChristmasStage3Scene);
		Engine.RegisterScene("nflBonusGame1", NflStage1Scene);
		Engine.RegisterScene("nflBonusGame2", NflStage2Scene);
		Engine.RegisterScene("nflBonusGame3", NflStage3Scene);
		Engine.RegisterScene("valentineBonusGame1", ValentineStage1Scene);
		Engine.RegisterScene("patrickBonusGame1", PatrickStage1Scene);
		Engine.RegisterScene("piratesBonusGame1", PiratesStage1Scene);
		Engine.RegisterScene("piratesBonusGame2", PiratesStage2Scene);
		Engine.RegisterScene("piratesBonusGame3", PiratesStage3Scene);
		Engine.RegisterScene("camelotBonusGame1", CamelotStageScene);
		Engine.RegisterScene("beerfestBonusGame1", BeerfestStage1Scene);
		Engine.RegisterScene("zombieBonusGame1", ZombieStage1Scene);
		// The factory in place before this one is kept so the wrapper can hand on every key it
		// does not handle; each wrapper added this way is asked first and falls back to the one it
		// replaced.
		Func<Type, string, UnityEngine.Object> previous = Engine.PlaceholderFactory;
		Engine.PlaceholderFactory = (type, key) =>
		{
			// Keys take the form Type.Field, split at the first dot: "NFLStage2.Glow" gives dot 9,
			// type "NFLStage2" and name "Glow". A null key, a key with no dot, or a key starting
			// with a dot leaves dot at or below 0, so it goes straight to the previous factory.
			int dot = key == null ? -1 : key.IndexOf('.');
			if (dot > 0 && MoreBonusTypes.Contains(key.Substring(0, dot)))
			{
				string name = key.Substring(dot + 1);
				// A sprite drawer with no parent and six one-shot frames.
				if (type == typeof(AnimationDrawer))
				{
					return MoreAnim(name, null, 6);
				}
				if (type == typeof(GUIAnimationDrawer))
				{
					// The UI variant is built on a RectTransform and an Image and also gets six
					// non-looping frames; any other field type on these stages falls through to
					// the previous factory.
					GameObject glow = Add(name, null, typeof(RectTransform), typeof(Image), typeof(GUIAnimationDrawer));
					glow.GetComponent<GUIAnimationDrawer>().frames = MoreSprites(6);
					glow.GetComponent<GUIAnimationDrawer>().loop = false;
					return glow.GetComponent<GUIAnimationDrawer>();
				}
			}
			// With no earlier factory the key gets null.
			return previous != null ? previous(type, key) : null;
		};
		// Sizes the stages index their serialized arrays by.
		foreach (string key in new[] { "ChristmasStage1.Boys", "ChristmasStage1.Elements", "ChristmasStage1.WinLabels", "ChristmasStage1.BoysSound", "ChristmasStage2.WinLabels",
			"ChristmasStage3.GiftsAnimations", "NFLStage1.Girls", "NFLStage1.GirlsVert", "NFLStage1.Multipliers", "NFLStage1.Lights", "PiratesStage1.Coins",
			"PiratesStage1.WinLabels", "PiratesStage2.WinLabels", "PatrickStage1.GoldPanelLabels" })
		{
			// Each of these fields is sized 5, matching the five picks built for most stages
			// below.
			Engine.ArrayLengths[key] = 5;
		}
		// NFLStage2 builds three receivers, so its balls are sized 3 to match.
		Engine.ArrayLengths["NFLStage2.Balls"] = 3;
		// Valentine has six romance picks.
		Engine.ArrayLengths["ValentineStage1.Win"] = 6;
		Engine.ArrayLengths["ValentineStage1.LoversStates"] = 3;
		// Patrick has twelve clovers, so its clover labels are sized 12.
		Engine.ArrayLengths["PatrickStage1.CloverLabels"] = 12;
		Engine.ArrayLengths["BonusStage.WinValues"] = 5;
		Engine.ArrayLengths["BeerfestStage1.ThreeBeers"] = 3;
		Engine.ArrayLengths["BeerfestStage1.ProgressBeers"] = 9;
		Engine.ArrayLengths["BeerfestStage1.Multipliers"] = 4;
		Engine.ArrayLengths["ZombieStage1.ZombieTypePrefab"] = 2;
		Field("ChristmasStage1.SnowAnimPrefab", typeof(SpriteRenderer), typeof(AnimationDrawer));
		Field("CamelotStage.Warriors", typeof(SpriteRenderer), typeof(AnimationDrawer));
		// The golden-clover panel is built by PatrickGoldCloverPanelPrefab below.
		Engine.RegisterPrefab("PatrickStage1.GoldCloverPanelPrefab", PatrickGoldCloverPanelPrefab);
		Engine.RegisterPrefab("ZombieStage1.ZombieTypePrefab", go =>
		{
			// Each zombie prefab gets an Animator and a moneyOnKill child whose text can be moved
			// by its TweenPosition.
			ZombieObject zombie = go.AddComponent<ZombieObject>();
			go.AddComponent<Animator>();
			zombie.moneyOnKill = Add("moneyOnKill", go.transform, typeof(TextMeshProUGUI), typeof(TweenPosition));
		});
	}

	/// <summary>What every bonus stage carries: the common objects, the camera whose screenshot closes a stage, the stage texts, and the stage's root with its script and sound.</summary>
	private static T MoreStage<T>(string root, Type localizer = null) where T : Component
	{
		// The common objects go in before the stage's own, and the camera is tagged MainCamera so
		// Camera.main resolves to it.
		Common();
		GameObject camera = Add("BonusCamera", null, typeof(Camera), typeof(ScreenshotCamera));
		camera.tag = "MainCamera";
		// The localizer type defaults to BonusStageLocalizer. A type passed in must derive from
		// LocalizerBase, or GetComponent returns null and setting Resources throws. The localizer
		// reads its texts from the English table above.
		Add("BonusStageLocalizer", null, localizer ?? typeof(BonusStageLocalizer)).GetComponent<LocalizerBase>().Resources = new TextAsset(MoreStageTexts);
		Add("Root", null);
		// The stage script goes on the object named root, next to an AudioSource that stages such
		// as Beerfest read back.
		return Add(root, null, typeof(AudioSource), typeof(T)).GetComponent<T>();
	}

	/// <summary>The objects a player picks, each with its script numbered from first and named after its number.</summary>
	private static T[] MorePicks<T>(string name, int count, int first, Action<T, int> number, params Type[] components) where T : Component
	{
		T[] picks = new T[count];
		for (int i = 0; i < count; i++)
		{
			// Objects are named prefix plus number. Valentine passes first 1 and count 6, which
			// gives Romance1..Romance6 numbered 1..6.
			GameObject go = Add(name + (first + i), null, components);
			// T is added after the listed components, so it must not be among them.
			picks[i] = go.AddComponent<T>();
			number(picks[i], first + i);
		}
		return picks;
	}

	private static AnimationDrawer MoreAnim(string name, Transform parent, int frames, bool loop = false)
	{
		// With a null parent the drawer sits at the scene's top level.
		AnimationDrawer drawer = Add(name, parent, typeof(SpriteRenderer), typeof(AnimationDrawer)).GetComponent<AnimationDrawer>();
		drawer.frames = MoreSprites(frames);
		drawer.loop = loop;
		return drawer;
	}

	private static Sprite[] MoreSprites(int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			// Each frame gets its own 1x1 texture, pivoted at its bottom-left corner.
			sprites[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		}
		return sprites;
	}

	private static GameObject[] MoreObjects<T>(T[] picks) where T : Component
	{
		// The objects keep the picks' order, so index i in both arrays is the same pick.
		return Array.ConvertAll(picks, p => p.gameObject);
	}

	// ---- Christmas: snowballs, stockings, Santa's gifts -------------------------------------

	private static void ChristmasStage1Scene()
	{
		ChristmasStage1 stage = MoreStage<ChristmasStage1>("ChristmasStage1");
		// The five boys, numbered 0..4, match the five-entry Boys arrays set above.
		stage.Stage1Objects = MorePicks<ChristmasStage1Object>("Boy", 5, 0, (o, n) => o.Number = n, typeof(BoxCollider));
	}

	private static void ChristmasStage2Scene()
	{
		ChristmasStage2 stage = MoreStage<ChristmasStage2>("ChristmasStage2");
		stage.Objects = MorePicks<ChristmasStage2Object>("Stocking", 5, 0, (o, n) => o.Number = n, typeof(SpriteRenderer));
		// The stockings the stage keeps as objects are the pick objects themselves.
		stage.Socks = MoreObjects(stage.Objects);
	}

	private static void ChristmasStage3Scene()
	{
		ChristmasStage3 stage = MoreStage<ChristmasStage3>("ChristmasStage3");
		stage.Objects = MorePicks<ChristmasStage3Object>("Gift", 5, 0, (o, n) => o.Number = n, typeof(SpriteRenderer));
		stage.Gifts = MoreObjects(stage.Objects);
	}

	// ---- NFL: cheerleaders, passes, field goal ----------------------------------------------

	private static void NflStage1Scene()
	{
		NFLStage1 stage = MoreStage<NFLStage1>("NFLStage1");
		stage.Buttons = MorePicks<NFLStage1Object>("Cheerleader", 5, 0, (o, n) => o.Number = n, typeof(BoxCollider));
	}

	private static void NflStage2Scene()
	{
		NFLStage2 stage = MoreStage<NFLStage2>("NFLStage2");
		// Three receivers, numbered 0..2.
		stage.Buttons = MorePicks<NFLStage2Object>("Receiver", 3, 0, (o, n) => o.Number = n, typeof(BoxCollider));
		stage.Players = new AnimationDrawer[3];
		for (int i = 0; i < 3; i++)
		{
			// The team drawers loop their eight frames, unlike the one-shot placeholders.
			stage.Players[i] = MoreAnim("Team" + i, null, 8, true);
		}
	}

	private static void NflStage3Scene()
	{
		NFLStage3 stage = MoreStage<NFLStage3>("NFLStage3");
		// The field-goal stage has one kick button and no pick array.
		stage.Button = Add("Kick", null, typeof(BoxCollider), typeof(NFLStage3Object)).GetComponent<NFLStage3Object>();
	}

	// ---- Valentine: six romance picks and the love meter ------------------------------------

	private static void ValentineStage1Scene()
	{
		ValentineStage1 stage = MoreStage<ValentineStage1>("ValentineStage1");
		stage.Buttons = MorePicks<ValentineStage1Object>("Romance", 6, 1, (o, n) => o.Number = n, typeof(BoxCollider));
		// The picked scenery blinks while it can be picked; the stage finds it by these names.
		foreach (string name in new[] { "Owl1", "Owl2", "Box", "Candy", "Candle", "Swans", "Stemware", "Bush" })
		{
			Add(name, null, typeof(SpriteRenderer), typeof(SpriteBlink));
		}
		// Both animations start hidden.
		MoreAnim("OwlAnimation", null, 6).gameObject.SetActive(false);
		MoreAnim("BushAnimation", null, 6).gameObject.SetActive(false);
	}

	// ---- Patrick: clovers and the golden-clover panel ---------------------------------------

	private static void PatrickStage1Scene()
	{
		// Patrick uses its own localizer in place of BonusStageLocalizer.
		PatrickStage1 stage = MoreStage<PatrickStage1>("PatrickStage1", typeof(PatrickStageLocalizer));
		// Twelve clovers, numbered 0..11, each with a matching CloverItem below.
		stage.CloversButtons = MorePicks<PatrickStage1Object>("Clover", 12, 0, (o, n) => o.Number = n, typeof(BoxCollider));
		stage.Items = MoreCloverItems("CloverItem", null, 12);
		stage.Leprekon = MoreAnim("Leprekon", null, 6, true);
	}

	private static PatrickItemsContainer[] MoreCloverItems(string name, Transform parent, int count)
	{
		PatrickItemsContainer[] items = new PatrickItemsContainer[count];
		for (int i = 0; i < count; i++)
		{
			// Every container gets children named Clover and Cauldron, told apart by their parent.
			// The cauldron starts hidden and the clover shows.
			items[i] = Add(name + i, parent, typeof(PatrickItemsContainer)).GetComponent<PatrickItemsContainer>();
			items[i].Clover = MoreAnim("Clover", items[i].transform, 6);
			items[i].Cauldron = MoreAnim("Cauldron", items[i].transform, 6);
			items[i].Cauldron.gameObject.SetActive(false);
		}
		return items;
	}

	/// <summary>The golden-clover panel: five more clovers numbered 30..34, tapped as GoldClover30..34.</summary>
	private static void PatrickGoldCloverPanelPrefab(GameObject go)
	{
		// The panel carries its own sound and a TweenScale, and its five items are
		// GoldItem0..GoldItem4 under the prefab.
		PatrickGoldCloverPanel panel = go.AddComponent<PatrickGoldCloverPanel>();
		go.AddComponent<AudioSource>();
		go.AddComponent<TweenScale>();
		panel.Items = MoreCloverItems("GoldItem", go.transform, 5);
		panel.Buttons = new PatrickStage1Object[5];
		// The panel and its clovers find the stage in the scene; an inactive link keeps them from getting a stage of their own.
		PatrickStage1 link = Add("StageLink", go.transform, typeof(PatrickStage1)).GetComponent<PatrickStage1>();
		link.gameObject.SetActive(false);
		// The link's arrays are set empty rather than left null, and it points back at this panel.
		link.GoldCloverPanelPrefab = panel;
		link.Items = new PatrickItemsContainer[0];
		link.CloversButtons = new PatrickStage1Object[0];
		panel.Stage1 = link;
		for (int i = 0; i < 5; i++)
		{
			// Gold buttons are numbered 30..34, apart from the stage's clovers 0..11, and each is
			// tied to the same inactive link.
			panel.Buttons[i] = Add("GoldClover" + (30 + i), go.transform, typeof(BoxCollider), typeof(PatrickStage1Object)).GetComponent<PatrickStage1Object>();
			panel.Buttons[i].Number = 30 + i;
			panel.Buttons[i].Stage1 = link;
		}
	}

	// ---- Pirates: maps, cannons, caves ------------------------------------------------------

	private static void PiratesStage1Scene()
	{
		PiratesStage1 stage = MoreStage<PiratesStage1>("PiratesStage1");
		// Map0..Map4 each carry a sprite and a collider.
		stage.Objects = MorePicks<PiratesStage1Object>("Map", 5, 0, (o, n) => o.Number = n, typeof(SpriteRenderer), typeof(BoxCollider));
		stage.Maps = MoreObjects(stage.Objects);
	}

	private static void PiratesStage2Scene()
	{
		PiratesStage2 stage = MoreStage<PiratesStage2>("PiratesStage2");
		// MorePicks only adds the drawer component, so its frames are filled in the loop below.
		stage.Objects = MorePicks<PiratesStage2Object>("Cannon", 5, 0, (o, n) => o.Number = n, typeof(SpriteRenderer), typeof(AnimationDrawer), typeof(BoxCollider));
		stage.Cannons = MoreObjects(stage.Objects);
		foreach (GameObject cannon in stage.Cannons)
		{
			cannon.GetComponent<AnimationDrawer>().frames = MoreSprites(6);
			cannon.GetComponent<AnimationDrawer>().loop = false;
		}
	}

	private static void PiratesStage3Scene()
	{
		PiratesStage3 stage = MoreStage<PiratesStage3>("PiratesStage3");
		// Cave0..Cave4 carry only colliders.
		stage.Objects = MorePicks<PiratesStage3Object>("Cave", 5, 0, (o, n) => o.Number = n, typeof(BoxCollider));
	}

	// ---- Camelot: archers against advancing warriors ----------------------------------------

	/// <summary>Columns and rows of the field: warriors enter in the right column and the wall is left of the first.</summary>
	public const int CamelotColumns = 4, CamelotRows = 3;

	private static void CamelotStageScene()
	{
		CamelotStage stage = MoreStage<CamelotStage>("CamelotStage");
		// This finds the camera MoreStage created, so it works only after MoreStage has run and
		// while that camera is active.
		stage.camera = GameObject.Find("BonusCamera").GetComponent<Camera>();
		Transform scale = Add("Scale", null).transform;
		stage.startCells = new List<GameObject>();
		for (int column = 0; column < CamelotColumns; column++)
		{
			for (int row = 0; row < CamelotRows; row++)
			{
				// Cell c-r, tapped by that name: 3.6 wide and 2.4 high around its centre, as the stage measures a tap.
				GameObject cell = Add("Cell" + column + "-" + row, scale, typeof(BoxCollider));
				cell.tag = "Cell";
				// The spacing equals the cell size, so the cells meet edge to edge. Columns 0..3
				// sit at x -5.4, -1.8, 1.8 and 5.4, and rows 0..2 at y -2.4, 0 and 2.4.
				cell.transform.position = new Vector3(-5.4f + 3.6f * column, -2.4f + 2.4f * row, 0);
				cell.GetComponent<BoxCollider>().size = new Vector3(3.6f, 2.4f, 1);
				GameObject background = Add("CellBG", cell.transform);
				background.tag = "CellBG";
				// Each cell's background starts hidden.
				background.SetActive(false);
				// Only the last column, x 5.4, is a start cell, which gives three start cells.
				if (column == CamelotColumns - 1)
				{
					stage.startCells.Add(cell);
				}
			}
		}
		stage.Archers = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// The two archers loop their frames and each carries a hidden "arch" child.
			stage.Archers[i] = MoreAnim("Archer" + i, scale, 6, true).gameObject;
			Add("arch", stage.Archers[i].transform).SetActive(false);
		}
	}

	// ---- Beerfest: three rounds of beers ----------------------------------------------------

	private static void BeerfestStage1Scene()
	{
		BeerfestStage1 stage = MoreStage<BeerfestStage1>("BeerfestStage1");
		// Beer0..Beer4 start inactive.
		stage.ClickableObjects = MorePicks<ClickableObject>("Beer", 5, 0, (o, n) => o.Number = n, typeof(BoxCollider));
		foreach (ClickableObject beer in stage.ClickableObjects)
		{
			beer.gameObject.SetActive(false);
		}
		// Each beer kind gets five sprites of its own at the top level.
		stage.DarkBeers = MoreBeers("DarkBeer");
		stage.LightBeers = MoreBeers("LightBeer");
		stage.UnfilteredBeers = MoreBeers("UnfilteredBeer");
		// The beer glass fills one sprite per saturation point, 0..8.
		stage.BeersPositions = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
		// This is the AudioSource MoreStage put on the stage's root.
		stage.Audio = stage.GetComponent<AudioSource>();
	}

	private static SpriteRenderer[] MoreBeers(string name)
	{
		SpriteRenderer[] beers = new SpriteRenderer[5];
		for (int i = 0; i < beers.Length; i++)
		{
			// Named kind plus index, 0..4.
			beers[i] = Add(name + i, null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		}
		return beers;
	}

	// ---- Zombie: spin the weapon, shoot -----------------------------------------------------

	private static void ZombieStage1Scene()
	{
		// Zombie uses its own localizer.
		ZombieStage1 stage = MoreStage<ZombieStage1>("ZombieStage1", typeof(ZombieStageLocalizer));
		// The targets the player shoots at; each is one the stage may unblock after a spin.
		stage.Objects = MorePicks<ZombieStage1Object>("Target", 3, 0, (o, n) =>
		{
			o.Number = n;
			// Every target starts with Selected set.
			o.Selected = true;
		}, typeof(BoxCollider));
		stage.buttonShoot = Add("ShootButton", null, typeof(RectTransform), typeof(CanvasRenderer), typeof(Image), typeof(Button)).GetComponent<Button>();
		// The weapon wheel's button spins it (wired as in the Inspector).
		stage.chooseWeaponButton = Add("ChooseWeaponButton", null, typeof(RectTransform), typeof(CanvasRenderer), typeof(Image), typeof(Button)).GetComponent<Button>();
		// onTapRotate is added as the button's click listener, so it must be a parameterless void
		// method.
		stage.chooseWeaponButton.onClick.AddListener(stage.onTapRotate);
		stage.Moneysum = Add("Moneysum", null, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(TweenPosition)).GetComponent<TextMeshProUGUI>();
		stage.Hint = Add("Hint", null, typeof(RectTransform));
		// Eight rows, ZombieRow0..ZombieRow7, each a bare RectTransform.
		stage.ZombieBattlefield = new GameObject[8];
		for (int i = 0; i < stage.ZombieBattlefield.Length; i++)
		{
			stage.ZombieBattlefield[i] = Add("ZombieRow" + i, null, typeof(RectTransform));
		}
	}
}
