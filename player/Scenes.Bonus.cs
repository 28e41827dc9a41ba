// The bonus scenes of Farraoh, Odissey, Dinner, West and Miami: each stage script with its pickable objects, the labels and animations it reads, and the Inspector wiring of its picks (a button calling the stage's handler) and animation events.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public static partial class Scenes
{
	/// <summary>
	/// Pairs each bonus scene name with the builder below that fills it. The number after the
	/// game's name is the stage, so Farraoh and West have three stages, Miami three, Odissey two
	/// and Dinner one: twelve scenes in all.
	/// </summary>
	static partial void RegisterBonusStages()
	{
		Engine.RegisterScene("farraohBonusGame1", BonusParts.Farraoh1);
		Engine.RegisterScene("farraohBonusGame2", BonusParts.Farraoh2);
		Engine.RegisterScene("farraohBonusGame3", BonusParts.Farraoh3);
		Engine.RegisterScene("odisseyBonusGame1", BonusParts.Odissey1);
		Engine.RegisterScene("odisseyBonusGame2", BonusParts.Odissey2);
		Engine.RegisterScene("dinnerBonusGame1", BonusParts.Dinner1);
		Engine.RegisterScene("westBonusGame1", BonusParts.West1);
		Engine.RegisterScene("westBonusGame2", BonusParts.West2);
		Engine.RegisterScene("westBonusGame3", BonusParts.West3);
		Engine.RegisterScene("miamiBonusGame1", BonusParts.Miami1);
		Engine.RegisterScene("miamiBonusGame2", BonusParts.Miami2);
		Engine.RegisterScene("miamiBonusGame3", BonusParts.Miami3);
		// The popup the slot shows when it comes back from a bonus game with a win.
		Field("PopupsContainer.BonusGameEndPopup", typeof(BonusGameOverPopup), typeof(BonusGameCompleteLocalizer), typeof(TweenScale));
	}

	/// <summary>Builders of the bonus scenes; the helpers are shared by every bonus scene.</summary>
	public static class BonusParts
	{
		/// <summary>The texts a bonus stage's localizer reads (English).</summary>
		public const string StageTexts = "{\"eng\":{\"TotalWinnigs\":\"Total winnings\",\"Collect\":\"Collect\",\"Busted\":\"Busted\",\"Hint1\":\"Pick one\",\"Hint2\":\"Pick one\",\"Hint3\":\"Pick one\"}}";

		/// <summary>What every bonus scene holds besides the common objects: its camera (which takes the screenshots between stages), its NGUI root and its localizer.</summary>
		public static Transform Stage(int stage, Type localizer = null)
		{
			// Every bonus scene gets the common objects first, then its own camera and NGUI root.
			Common();
			Add("Main Camera", null, typeof(Camera), typeof(ScreenshotCamera));
			GameObject root = Add("UI Root", null, typeof(UIRoot));
			// The Miami stages pass MiamiStageLocalizer here, and the others get
			// BonusStageLocalizer. The cast means any type passed must derive from
			// BonusStageLocalizer; otherwise it throws InvalidCastException before the scene is
			// filled.
			BonusStageLocalizer texts = (BonusStageLocalizer)Add("StageLocalizer", root.transform, localizer ?? typeof(BonusStageLocalizer)).GetComponent(localizer ?? typeof(BonusStageLocalizer));
			// The stage's localizer reads its texts from this English JSON wrapped in a TextAsset,
			// not from a file, and is told which stage number it serves.
			texts.Resources = new TextAsset(StageTexts);
			texts.Stage = stage;
			// The root's transform is the parent under which each builder puts the stage script,
			// labels and picks.
			return root.transform;
		}

		/// <summary>Sprites named as the art's frames are (prefix_0 .. prefix_n-1): the animations stop on the name of the last one.</summary>
		public static Sprite[] Frames(string prefix, int count)
		{
			// For example, prefix "door_win" with count 4 gives sprites named door_win_0 to
			// door_win_3. A count of 0 gives an empty array, and a negative count throws
			// OverflowException.
			Sprite[] frames = new Sprite[count];
			for (int i = 0; i < count; i++)
			{
				frames[i] = new Sprite();
				frames[i].name = prefix + "_" + i;
			}
			return frames;
		}

		/// <summary>A pickable object whose button calls the stage's handler with it, as its Inspector wiring does.</summary>
		public static GameObject Pick(string name, Transform parent, Action<GameObject> handler, params Type[] components)
		{
			// Pick adds the Button after the given components, so a "tap" of this name reaches the
			// Button through Tap's OnPointerClick.
			GameObject go = Add(name, parent, components);
			Button button = go.AddComponent<Button>();
			// A null handler leaves the button without a listener. Odissey2 relies on this, adding
			// its own listener once the urn's child label exists.
			if (handler != null)
			{
				// The lambda captures the new object, so the handler receives the picked object
				// itself, not whichever object was built last.
				button.onClick.AddListener(() => handler(go));
			}
			return go;
		}

		/// <summary>A one-shot sprite animation (AnimationDrawer on a SpriteRenderer).</summary>
		public static AnimationDrawer Drawer(GameObject go, string frames, int count = 4)
		{
			// Drawer can be called on an object that already has a SpriteRenderer or
			// AnimationDrawer. It reuses them instead of adding a second one, then replaces the
			// frames and turns looping off.
			if (go.GetComponent<SpriteRenderer>() == null)
			{
				go.AddComponent<SpriteRenderer>();
			}
			AnimationDrawer drawer = go.GetComponent<AnimationDrawer>() ?? go.AddComponent<AnimationDrawer>();
			drawer.frames = Frames(frames, count);
			drawer.loop = false;
			return drawer;
		}

		/// <summary>An NGUI sprite animation that stops on its last frame and tells the stage (UIAnimationStopAtFrame).</summary>
		public static GameObject StopAtEnd(GameObject go, GameObject receiver)
		{
			// StopAtEnd adds the sprite and its animation, then sets the stop component to halt on
			// the last frame and message the receiver. Callers such as Odissey2 fetch the
			// UI2DSpriteAnimation afterwards and count on it being there.
			go.AddComponent<UI2DSprite>();
			go.AddComponent<UI2DSpriteAnimation>();
			UIAnimationStopAtFrame stop = go.AddComponent<UIAnimationStopAtFrame>();
			stop.stopAtLastFrame = true;
			stop.sendMessageOnEnd = true;
			stop.messageReceiver = receiver;
			return go;
		}

		/// <summary>
		/// A label built with active false cannot be found by GameObject.Find, so "tap" or "type"
		/// by its name fails until the stage activates it.
		/// </summary>
		public static T Label<T>(string name, Transform parent, bool active = true) where T : Component
		{
			GameObject go = Add(name, parent, typeof(T));
			go.SetActive(active);
			return go.GetComponent<T>();
		}

		/// <summary>
		/// The stage scripts' root also carries an AudioSource, which the Farraoh builders read
		/// back into stage.AudioSource.
		/// </summary>
		public static T Root<T>(string name, Transform parent) where T : Component
		{
			return Add(name, parent, typeof(T), typeof(AudioSource)).GetComponent<T>();
		}

		/// <summary>
		/// Sprites wraps the same named frames in a MultiDimensionalSprite, stored in its SIcon
		/// array.
		/// </summary>
		public static MultiDimensionalSprite Sprites(string prefix, int count)
		{
			MultiDimensionalSprite sprites = new MultiDimensionalSprite();
			sprites.SIcon = Frames(prefix, count);
			return sprites;
		}

		/// <summary>Five pyramids; the picked one plays, and its animation's end shows the others.</summary>
		public static void Farraoh1()
		{
			Transform root = Stage(1);
			// The soundtrack object sits at the scene's top level, not under the UI Root.
			Add("BonusGameOST", null, typeof(AudioSource));
			FarraohStage1 stage = Root<FarraohStage1>("FarraohStage1", root);
			stage.AudioSource = stage.GetComponent<AudioSource>();
			stage.TotalWinnings = Label<TextMeshProUGUI>("TotalWinningsValue", root);
			stage.ClickableObjects = new GameObject[5];
			stage.Moneysum = new UILabel[5];
			// label is declared inside the loop body, so each pyramid's lambda captures its own
			// label. Tracing "tap pyramid2": the Button's onClick runs
			// stage.ObjectClicked(pyramid2, moneysum2). A lambda that captured i instead would see
			// 5 once the loop ended.
			for (int i = 0; i < 5; i++)
			{
				UILabel label = Label<UILabel>("moneysum" + i, root);
				// The money label's tween and the label itself start disabled.
				label.gameObject.AddComponent<TweenPosition>().enabled = false;
				label.enabled = false;
				stage.Moneysum[i] = label;
				GameObject pyramid = Pick("pyramid" + i, root, go => stage.ObjectClicked(go, label.gameObject));
				// Every pyramid's drawer calls the same OnFirstObjectAnimationEnd, so the stage is
				// told when the picked pyramid finishes playing.
				Drawer(pyramid, "pyramid").AnimationEndCallback.Add(new EventDelegate(stage.OnFirstObjectAnimationEnd));
				stage.ClickableObjects[i] = pyramid;
			}
		}

		/// <summary>Five sarcophagi (clickable_object0..4); the camera zooms in on the picked one; a mummy ends the bonus.</summary>
		public static void Farraoh2()
		{
			Transform root = Stage(2);
			FarraohStage2 stage = Root<FarraohStage2>("FarraohStage2", root);
			stage.AudioSource = stage.GetComponent<AudioSource>();
			stage.TotalWinnings = Label<TextMeshProUGUI>("TotalWinningsValue", root);
			stage.collectBtn = Label<TextMeshProUGUI>("collectBtn", root, false).gameObject;
			stage.WinLabel = Label<UILabel>("WinLabel", root, false).gameObject;
			// The two cameras are added at the top level with no parent, beside the Main Camera
			// from Stage. The main one starts at orthographic size 1.
			stage.CameraMain = Add("CameraMain", null, typeof(Camera)).GetComponent<Camera>();
			stage.CameraMain.orthographicSize = 1f;
			stage.CameraEffect = Add("CameraEffect", null, typeof(Camera)).GetComponent<Camera>();
			stage.BGanim = Add("BGanim", root, typeof(UI2DSprite), typeof(UI2DSpriteAnimation)).GetComponent<UI2DSpriteAnimation>();
			Add("Background", root, typeof(UI2DSprite));
			Add("mummy", root, typeof(UI2DSprite), typeof(UI2DSpriteAnimation));
			stage.ClickableObjects = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				// ObjectClicked here takes only the picked object, so the method group fits Pick's
				// Action<GameObject> directly, with no lambda.
				stage.ClickableObjects[i] = Pick("clickable_object" + i, root, stage.ObjectClicked, typeof(UI2DSprite));
			}
		}

		/// <summary>Five doors (FarraohStage3Clickable); a win plays out and collects, a loss lets the mummy walk three moves.</summary>
		public static void Farraoh3()
		{
			Transform root = Stage(3);
			FarraohStage3 stage = Root<FarraohStage3>("FarraohStage3", root);
			stage.AudioSource = stage.GetComponent<AudioSource>();
			stage.TotalWinnings = Label<TextMeshProUGUI>("TotalWinningsValue", root);
			stage.collectBtn = Label<TextMeshProUGUI>("collectBtn", root, false).gameObject;
			stage.MainCamera = Add("MainCamera", null, typeof(Camera)).GetComponent<Camera>();
			stage.EffectCamera = Add("EffectCamera", null, typeof(Camera)).GetComponent<Camera>();
			// The three mummy moves are named from 1, not 0: mummy_move1 to mummy_move3.
			GameObject[] moves = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				moves[i] = Add("mummy_move" + (i + 1), root);
				// Each move's drawer end calls PlayNextMove. The drawer is set up before the
				// object is deactivated, so it is in place when the stage shows the move.
				Drawer(moves[i], "mummy_move" + (i + 1)).AnimationEndCallback.Add(new EventDelegate(stage.PlayNextMove));
				moves[i].SetActive(false);
			}
			stage.MummyMove1 = moves[0];
			stage.MummyMove2 = moves[1];
			stage.MummyMove3 = moves[2];
			stage.ClickableObjects = new GameObject[5];
			stage.Moneysum = new UILabel[5];
			for (int i = 0; i < 5; i++)
			{
				// Unlike Farraoh1's labels, these start inactive as well as disabled.
				UILabel label = Label<UILabel>("moneysum" + i, root, false);
				label.enabled = false;
				stage.Moneysum[i] = label;
				GameObject door = Pick("door" + i, root, go => stage.ObjectClicked(go, label.gameObject), typeof(FarraohStage3Clickable));
				FarraohStage3Clickable clickable = door.GetComponent<FarraohStage3Clickable>();
				// Every door gets the same three four-frame sets: win, loss and loop.
				clickable.WinSprites = Frames("door_win", 4);
				clickable.LooseSprites = Frames("door_loose", 4);
				clickable.LoopSprites = Frames("door_loop", 4);
				// As in Farraoh1, each door's one-shot "door" animation ends in the stage's
				// OnFirstObjectAnimationEnd.
				Drawer(door, "door").AnimationEndCallback.Add(new EventDelegate(stage.OnFirstObjectAnimationEnd));
				stage.ClickableObjects[i] = door;
			}
		}

		/// <summary>Nine covers over the statues; each pick reveals the symbol the server opened, three of a kind ends the stage.</summary>
		public static void Odissey1()
		{
			Transform root = Stage(1);
			stage1root stage = Add("stage1root", root, typeof(stage1root)).GetComponent<stage1root>();
			stage.totalWinFieldLabel = Label<TextMeshProUGUI>("totalWinFieldLabel", root);
			// Three symbol choices, each four frames; the statue holds match and open animations.
			stage.ChoiceOptions = new[] { Sprites("symbol1", 4), Sprites("symbol2", 4), Sprites("symbol3", 4) };
			stage.StatueAnimations = new[] { Sprites("statue_match", 4), Sprites("statue_open", 4) };
			// Nine statue, label and cover triples. Statue and label are loop-body locals, so each
			// cover's lambda passes its own pair to objectClicked.
			for (int i = 0; i < 9; i++)
			{
				GameObject statue = Add("statue" + i, root, typeof(UI2DSprite), typeof(UI2DSpriteAnimation));
				GameObject label = Add("win" + i, root, typeof(UILabel), typeof(TweenScale));
				label.GetComponent<TweenScale>().enabled = false;
				label.SetActive(false);
				GameObject cover = Pick("cover" + i, root, go => stage.objectClicked(go, label, statue));
				// Each cover's animation messages the stage object when it reaches its last frame.
				StopAtEnd(cover, stage.gameObject);
			}
		}

		/// <summary>Three urns hiding the multipliers; the picked one's animation end shows the other two.</summary>
		public static void Odissey2()
		{
			Transform root = Stage(2);
			stage2root stage = Add("stage2root", root, typeof(stage2root)).GetComponent<stage2root>();
			stage.totalWinFieldLabel = Label<TextMeshProUGUI>("totalWinFieldLabel", root);
			stage.AllMultipliers = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				// The urn gets a BoxCollider but no handler yet, since its label must exist as a
				// child first.
				GameObject urn = Pick("urn" + i, root, null, typeof(BoxCollider));
				StopAtEnd(urn, stage.gameObject);
				UI2DSpriteAnimation animation = urn.GetComponent<UI2DSpriteAnimation>();
				animation.frames = Frames("urn", 4);
				// The urn animation stays disabled with framerate 0 until the stage plays it.
				animation.Framerate = 0;
				animation.enabled = false;
				GameObject label = Label<UILabel>("multiplier" + i, urn.transform, false).gameObject;
				// The listener is added only after the child label exists, so the lambda captures
				// the urn and its own label.
				urn.GetComponent<Button>().onClick.AddListener(() => stage.objectClicked(urn, label));
				stage.AllMultipliers[i] = urn;
			}
		}

		/// <summary>Three jukeboxes; a working one brings the waitress, a broken one smokes; either ends the bonus.</summary>
		public static void Dinner1()
		{
			Transform root = Stage(1);
			DinnerBGStage1Root stage = Root<DinnerBGStage1Root>("DinnerBGStage1Root", root);
			stage.totalWinFieldLabel = Label<TextMeshProUGUI>("totalWinFieldLabel", root);
			stage.Girl = Add("Girl", root);
			// The waitress's animation end calls EndGame. She stays hidden until a pick brings
			// her.
			Drawer(stage.Girl, "girl").AnimationEndCallback.Add(new EventDelegate(stage.EndGame));
			stage.Girl.SetActive(false);
			for (int i = 0; i < 3; i++)
			{
				GameObject smoke = Add("smoke" + i, root);
				smoke.SetActive(false);
				GameObject notes = Add("notes" + i, root);
				notes.SetActive(false);
				// Smoke and notes are built and hidden before the jukebox. The same objects go
				// both to the click lambda and to the jukebox's own fields.
				GameObject machine = Pick("jukebox" + i, root, go => stage.ObjectClicked(go, smoke, notes), typeof(DinnerBonusGameObject));
				// The win label is a child of its jukebox, not of the root, and starts inactive.
				Label<UILabel>("jukebox" + i + "win", machine.transform, false);
				DinnerBonusGameObject jukebox = machine.GetComponent<DinnerBonusGameObject>();
				jukebox.StageRoot = stage;
				jukebox.Smoke = smoke;
				jukebox.MusicNote = notes;
				jukebox.MachineWin = Frames("jukebox_win", 4);
				jukebox.MachineLoose = Frames("jukebox_loose", 4);
				jukebox.MachineWinLoop = Frames("jukebox_loop", 4);
				// Drawer runs after Pick, so the "jukebox" animation and its SpriteRenderer join
				// the object's Button and DinnerBonusGameObject.
				Drawer(machine, "jukebox");
			}
		}

		/// <summary>Five horseshoes (NGUI OnPress).</summary>
		public static void West1()
		{
			Transform root = Stage(1);
			WestStage1 stage = Root<WestStage1>("WestStage1", root);
			stage.WinLabel = Label<TextMeshProUGUI>("WinLabel", root);
			stage.Horseshoes = new Animator[5];
			stage.Objects = new WestStage1Object[5];
			stage.WinLabels = new UILabel[5];
			for (int i = 0; i < 5; i++)
			{
				// Horseshoes get no Button. "tap horseshoe3" reaches WestStage1Object through the
				// OnPress and OnClick messages that Tap sends, hitting the BoxCollider's object by
				// name.
				GameObject horseshoe = Add("horseshoe" + i, root, typeof(UI2DSprite), typeof(Animator), typeof(BoxCollider), typeof(WestStage1Object));
				stage.Horseshoes[i] = horseshoe.GetComponent<Animator>();
				stage.Objects[i] = horseshoe.GetComponent<WestStage1Object>();
				stage.Objects[i].Stage1 = stage;
				// Number is the index shared by the stage's Horseshoes, Objects and WinLabels
				// arrays, all filled at the same i.
				stage.Objects[i].Number = i;
				stage.WinLabels[i] = Label<UILabel>("horseshoe" + i + "win", root, false);
			}
		}

		/// <summary>Five revolvers (NGUI OnPress); an empty one ends the bonus.</summary>
		public static void West2()
		{
			Transform root = Stage(2);
			WestStage2 stage = Root<WestStage2>("WestStage2", root);
			stage.BG = Add("BG", root, typeof(SpriteRenderer));
			stage.WinLabel = Label<TextMeshProUGUI>("WinLabel", root);
			stage.WinLabelMain = Label<TextMeshProUGUI>("WinLabelMain", root, false);
			stage.Revolvers = new Animator[5];
			stage.Objects = new WestStage2Object[5];
			stage.WinLabels = new TextMeshProUGUI[5];
			for (int i = 0; i < 5; i++)
			{
				// Built like West1's horseshoes, but the win labels are TextMeshProUGUI, and an
				// inactive main win label is added besides.
				GameObject revolver = Add("revolver" + i, root, typeof(UI2DSprite), typeof(Animator), typeof(BoxCollider), typeof(WestStage2Object));
				stage.Revolvers[i] = revolver.GetComponent<Animator>();
				stage.Objects[i] = revolver.GetComponent<WestStage2Object>();
				stage.Objects[i].Stage2 = stage;
				stage.Objects[i].Number = i;
				stage.WinLabels[i] = Label<TextMeshProUGUI>("revolver" + i + "win", root, false);
			}
		}

		/// <summary>Five stagecoaches (NGUI OnPress); a cowgirl brings the money bag, a cowboy shoots.</summary>
		public static void West3()
		{
			Transform root = Stage(3);
			WestStage3 stage = Root<WestStage3>("WestStage3", root);
			stage.WinLabel = Label<TextMeshProUGUI>("WinLabel", root);
			// Each name must match a public instance field of WestStage3 of type AnimationDrawer.
			// GetField returns null for a missing name, and SetValue then throws. Each drawer's
			// frame prefix is the object's own name, such as MoneyBagObject_0.
			foreach (string name in new[] { "BGObject", "HorsesObject", "FunnyCowboyObject", "DustObject", "FunnyCowboyShotObject", "MoneyBagObject", "CoinsObject" })
			{
				AnimationDrawer drawer = Drawer(Add(name, root), name);
				typeof(WestStage3).GetField(name).SetValue(stage, drawer);
			}
			stage.DiligencesObjects = new AnimationDrawer[5];
			stage.DiligenceCowgirlsObjects = new AnimationDrawer[5];
			stage.Buttons = new WestStage3Object[5];
			stage.WinLabels = new TextMeshPro[5];
			for (int i = 0; i < 5; i++)
			{
				GameObject coach = Add("stagecoach" + i, root, typeof(BoxCollider), typeof(WestStage3Object));
				// The coach carries both its drawer and its WestStage3Object. Its cowgirl is a
				// separate hidden object at the same index.
				stage.DiligencesObjects[i] = Drawer(coach, "stagecoach");
				stage.DiligenceCowgirlsObjects[i] = Drawer(Add("cowgirl" + i, root), "cowgirl");
				stage.DiligenceCowgirlsObjects[i].gameObject.SetActive(false);
				stage.Buttons[i] = coach.GetComponent<WestStage3Object>();
				stage.Buttons[i].Stage3 = stage;
				stage.Buttons[i].Number = i;
				// These win labels are TextMeshPro, not TextMeshProUGUI, matching the stage's
				// WinLabels array.
				stage.WinLabels[i] = Label<TextMeshPro>("stagecoach" + i + "win", root, false);
			}
		}

		/// <summary>Six guns (NGUI OnPress), picked until one is empty.</summary>
		public static void Miami1()
		{
			// The Miami stages swap in MiamiStageLocalizer, which the cast in Stage requires to be
			// a BonusStageLocalizer.
			Transform root = Stage(1, typeof(MiamiStageLocalizer));
			MiamiStage1 stage = Root<MiamiStage1>("MiamiStage1", root);
			stage.WinValue = Label<TextMeshProUGUI>("WinValue", root);
			stage.Guns = new GameObject[6];
			stage.WinLabels = new TextMeshProUGUI[6];
			for (int i = 0; i < 6; i++)
			{
				// Guns, like the West objects, are reached by tap through messages on their
				// collider's object; Number indexes Guns and WinLabels.
				GameObject gun = Add("gun" + i, root, typeof(UI2DSprite), typeof(BoxCollider), typeof(MiamiStage1Object));
				gun.GetComponent<MiamiStage1Object>().Stage1 = stage;
				gun.GetComponent<MiamiStage1Object>().Number = i;
				stage.Guns[i] = gun;
				stage.WinLabels[i] = Label<TextMeshProUGUI>("gun" + i + "win", root, false);
			}
		}

		/// <summary>Three cars (NGUI OnPress); a win asks take or risk (the popup's Take and Risc buttons).</summary>
		public static void Miami2()
		{
			Transform root = Stage(2, typeof(MiamiStageLocalizer));
			MiamiStage2 stage = Root<MiamiStage2>("MiamiStage2", root);
			stage.WinValue = Label<TextMeshProUGUI>("WinValue", root);
			stage.Busted = Label<TextMeshProUGUI>("Busted", root, false);
			stage.WinEnd = Label<UILabel>("WinEnd", root, false);
			stage.WinCars = new[] { Sprites("car0", 4), Sprites("car1", 4), Sprites("car2", 4) };
			// The busted car has three frames, where each winning car has four.
			stage.LoseCars = Sprites("car_busted", 3);
			// The take-or-risk popup's scale tween starts disabled.
			GameObject popup = Add("RiscPopup", root, typeof(TweenScale));
			popup.GetComponent<TweenScale>().enabled = false;
			// Both buttons are built while the popup is still active, and their lambdas ignore the
			// picked object. Deactivating the popup afterwards hides them with it, so "tap Take"
			// finds nothing until the stage shows the popup.
			stage.TakeButton = Pick("Take", popup.transform, go => stage.Take(), typeof(UIButton)).GetComponent<UIButton>();
			stage.RiscButton = Pick("Risc", popup.transform, go => stage.Risc(), typeof(UIButton)).GetComponent<UIButton>();
			popup.SetActive(false);
			stage.RiscPopup = popup;
			stage.Stage2Objects = new MiamiStage2Object[3];
			for (int i = 0; i < 3; i++)
			{
				// The three cars get no Button; Number ties each to its slot in Stage2Objects.
				MiamiStage2Object car = Add("car" + i, root, typeof(UI2DSprite), typeof(BoxCollider), typeof(MiamiStage2Object)).GetComponent<MiamiStage2Object>();
				car.Stage2 = stage;
				car.Number = i;
				stage.Stage2Objects[i] = car;
			}
		}

		/// <summary>Six safes (NGUI OnPress), all or nothing.</summary>
		public static void Miami3()
		{
			Transform root = Stage(3, typeof(MiamiStageLocalizer));
			MiamiStage3 stage = Add("MiamiStage3", root, typeof(MiamiStage3)).GetComponent<MiamiStage3>();
			stage.WinValue = Label<TextMeshProUGUI>("WinValue", root);
			stage.BG = new GameObject[4];
			// Only BG0 starts active; the other three backgrounds wait hidden.
			for (int i = 0; i < 4; i++)
			{
				stage.BG[i] = Add("BG" + i, root, typeof(SpriteRenderer));
				stage.BG[i].SetActive(i == 0);
			}
			stage.Objects = new MiamiStage3Object[6];
			stage.Cells = new GameObject[6];
			stage.WinLabels = new TextMeshPro[6];
			for (int i = 0; i < 6; i++)
			{
				MiamiStage3Object safe = Add("safe" + i, root, typeof(UI2DSprite), typeof(BoxCollider), typeof(MiamiStage3Object)).GetComponent<MiamiStage3Object>();
				safe.Stage3 = stage;
				safe.Number = i;
				stage.Objects[i] = safe;
				// Each safe has a hidden cell and an inactive world-space win label at the same
				// index.
				stage.Cells[i] = Add("cell" + i, root, typeof(SpriteRenderer));
				stage.Cells[i].SetActive(false);
				stage.WinLabels[i] = Label<TextMeshPro>("safe" + i + "win", root, false);
			}
		}
	}
}
