// The 13 slot machines: what each slot's own drawers, reels, icons and feature objects need on top of the shared slot scene (Scenes.Slot.cs).
using System;
using System.Reflection;
using UnityEngine;
using TMPro;

/// <summary>Unity's animation events: when the named clip of this object's Animation has played to its end, the function the clip names is sent to the object.</summary>
public class ClipEvent : MonoBehaviour
{
	public string Clip;
	public string Function;
	private bool _sent;

	private void Update()
	{
		AnimationState state = GetComponent<Animation>()[Clip];
		bool ended = state.enabled && state.time >= state.length;
		if (ended && !_sent)
		{
			SendMessage(Function);
		}
		_sent = ended;
	}
}

public static partial class Scenes
{
	static partial void RegisterSlotMachines()
	{
		// Slots whose reels roll by animation (ReelDrawerSpinType2): the reel's anchor plays the start and stop rolls.
		foreach (int index in new[] { 1, 3, 4, 6 })
		{
			AddSlotFiller(index, RollingReels);
		}
		AddSlotFiller(1, Odissey);
		AddSlotFiller(2, Dinner);
		AddSlotFiller(3, West);
		AddSlotFiller(4, Miami);
		AddSlotFiller(5, scene => PickIcons(scene, typeof(ChristmasIconDrawer)));
		AddSlotFiller(6, Nfl);
		AddSlotFiller(9, Pirates);
		AddSlotFiller(10, Camelot);
		AddSlotFiller(11, scene => PickIcons(scene, typeof(BeerfestIconDrawer)));
		AddSlotFiller(12, Zombie);
		SlotKinds[9].IconsPerReel = 3;
		// The icon Pirates' spawners drop in; its glows are made when it wins.
		Engine.RegisterPrefab("ObjectSpawner.ObjectToSpawn", go =>
		{
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<AnimationDrawer>();
			go.AddComponent<PiratesIconDrawer>();
			WinGlow glow = go.AddComponent<WinGlow>();
			glow.ActiveGlowStatic = None();
			glow.ActiveGlowAnimated = None();
		});
		// The glow prefabs of the reels' sizes (one, two and three tiles high).
		foreach (string size in new[] { "300X300", "300X600Up", "300X600Down", "300X900" })
		{
			Field("WinGlow.GlowAnimated" + size, typeof(SpriteRenderer), typeof(AnimationDrawer));
			Field("WinGlow.GlowStatic" + size, typeof(SpriteRenderer));
		}
		Field("MiamiWinGlow.GlowAnimatedBig", typeof(SpriteRenderer), typeof(AnimationDrawer));
		Field("MiamiWinGlow.GlowStaticBig", typeof(SpriteRenderer));
	}

	/// <summary>Adds an addition to one slot's scene after any it already has.</summary>
	private static void AddSlotFiller(int index, Action<SlotScene> filler)
	{
		Action<SlotScene> before;
		SlotFillersBySlot.TryGetValue(index, out before);
		SlotFillersBySlot[index] = before == null ? filler : before + filler;
	}

	/// <summary>An object with an Animator and this drawer, whose Animator field is set as the scene sets it.</summary>
	private static T Animated<T>(string name, Transform parent) where T : Component
	{
		GameObject go = Add(name, parent, typeof(Animator), typeof(T));
		T drawer = go.GetComponent<T>();
		FieldInfo field = typeof(T).GetField("Animator");
		if (field != null)
		{
			field.SetValue(drawer, go.GetComponent<Animator>());
		}
		return drawer;
	}

	/// <summary>Puts the slot's own glow in place of the shared one on every icon.</summary>
	private static void ReplaceGlows(SlotScene scene, Type glow)
	{
		foreach (ReelDrawerBase reel in scene.Reels)
		{
			foreach (IconDrawerBase icon in reel.IconDrawers)
			{
				UnityEngine.Object.DestroyImmediate(icon.GetComponent<WinGlow>());
				WinGlow own = (WinGlow)icon.gameObject.AddComponent(glow);
				own.ActiveGlowStatic = None();
				own.ActiveGlowAnimated = None();
			}
		}
	}

	/// <summary>The start-roll clip of each reel's anchor tells the reel to roll when it ends, as its animation event does.</summary>
	private static void RollingReels(SlotScene scene)
	{
		foreach (ReelDrawerBase reel in scene.Reels)
		{
			ClipEvent started = reel.ReelAnchor.gameObject.AddComponent<ClipEvent>();
			started.Clip = "Type2_StartRoll";
			started.Function = "OnCompleteStartAnimation";
		}
	}

	/// <summary>Odissey: a still reel over each reel, whose icons show the locked wilds during respins.</summary>
	private static void Odissey(SlotScene scene)
	{
		OdisseyGraphicsDrawer drawer = (OdisseyGraphicsDrawer)scene.Drawer;
		drawer.StaticReels = new System.Collections.Generic.List<ReelDrawerBase>();
		for (int r = 0; r < 5; r++)
		{
			GameObject reel = Add("StaticReel" + (r + 1), scene.Machine, typeof(ReelDrawerBase));
			ReelDrawerBase still = reel.GetComponent<ReelDrawerBase>();
			still.Number = r;
			still.IconDrawers = new IconDrawerBase[3];
			for (int n = 0; n < 3; n++)
			{
				GameObject icon = Add("StaticIcon" + (r + 1) + "_" + n, reel.transform, typeof(SpriteRenderer), typeof(AnimationDrawer), typeof(OdisseyIconDrawer));
				still.IconDrawers[n] = icon.GetComponent<IconDrawerBase>();
				still.IconDrawers[n].Number = n;
				still.IconDrawers[n].ReelDrawer = still;
				icon.SetActive(false);
			}
			drawer.StaticReels.Add(still);
		}
	}

	/// <summary>Dinner: the ice cream each icon shows (its first child) when the ice-cream reels come.</summary>
	private static void Dinner(SlotScene scene)
	{
		foreach (ReelDrawerBase reel in scene.Reels)
		{
			foreach (IconDrawerBase icon in reel.IconDrawers)
			{
				GameObject iceCream = Add("IceCream", icon.transform, typeof(SpriteRenderer));
				iceCream.transform.SetAsFirstSibling();
				iceCream.SetActive(false);
			}
		}
	}

	/// <summary>West: each icon draws through an animated container; a full-reel wild and three wild cuts per reel.</summary>
	private static void West(SlotScene scene)
	{
		WestGraphicsDrawer drawer = (WestGraphicsDrawer)scene.Drawer;
		foreach (ReelDrawerBase reel in scene.Reels)
		{
			foreach (IconDrawerBase icon in reel.IconDrawers)
			{
				((WestIconDrawer)icon).Container = Animated<IconContainer>("Container", icon.transform);
			}
		}
		drawer.SpecialMechanicRoot = Add("SpecialMechanicRoot", scene.Machine);
		drawer.WildFull = new WildDrawer[5];
		WildCutDrawer[][] cuts = new WildCutDrawer[5][];
		for (int r = 0; r < 5; r++)
		{
			drawer.WildFull[r] = Animated<WildDrawer>("WildFull" + (r + 1), drawer.SpecialMechanicRoot.transform);
			WinGlow glow = drawer.WildFull[r].gameObject.AddComponent<WinGlow>();
			glow.ActiveGlowStatic = None();
			glow.ActiveGlowAnimated = None();
			cuts[r] = new WildCutDrawer[3];
			for (int n = 0; n < 3; n++)
			{
				cuts[r][n] = Animated<WildCutDrawer>("WildCut" + (r + 1) + "_" + (n + 1), drawer.SpecialMechanicRoot.transform);
			}
		}
		drawer.FixedReel1 = cuts[0];
		drawer.FixedReel2 = cuts[1];
		drawer.FixedReel3 = cuts[2];
		drawer.FixedReel4 = cuts[3];
		drawer.FixedReel5 = cuts[4];
	}

	/// <summary>Miami: animated icon containers and masks, and per reel the cop-girl and gangster locks over a darkened reel.</summary>
	private static void Miami(SlotScene scene)
	{
		ReplaceGlows(scene, typeof(MiamiWinGlow));
		MiamiGraphicsDrawer graphics = (MiamiGraphicsDrawer)scene.Drawer;
		foreach (ReelDrawerBase reel in scene.Reels)
		{
			MiamiReelDrawer miami = (MiamiReelDrawer)reel;
			foreach (IconDrawerBase icon in reel.IconDrawers)
			{
				MiamiIconDrawer drawer = (MiamiIconDrawer)icon;
				drawer.Container = Animated<MiamiIconContainer>("Container", icon.transform);
				drawer.SpriteMask = Add("Mask", icon.transform, typeof(SpriteMask)).GetComponent<SpriteMask>();
			}
			miami.WildLock = Animated<WildLockDrawer>("CopGirlLock" + (reel.Number + 1), reel.transform);
			miami.WildLock.gameObject.AddComponent<MiamiWinGlow>();
			miami.GungsterLock = Animated<GungsterLockDrawer>("GangsterLock" + (reel.Number + 1), reel.transform);
			miami.GungsterLock.gameObject.AddComponent<MiamiWinGlow>();
			foreach (MiamiWinGlow glow in reel.GetComponentsInChildren<MiamiWinGlow>(true))
			{
				glow.MiamiGraphicsDrawer = graphics;
				glow.ActiveGlowStatic = None();
				glow.ActiveGlowAnimated = None();
			}
			miami.WildLock.gameObject.SetActive(false);
			miami.GungsterLock.gameObject.SetActive(false);
			miami.CutBG = Add("CutBG" + (reel.Number + 1), reel.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			miami.CutBG.gameObject.SetActive(false);
		}
	}

	/// <summary>Christmas doors and Beerfest barrels: icons that can be tapped (a collider) and show a win value.</summary>
	private static void PickIcons(SlotScene scene, Type icon)
	{
		foreach (ReelDrawerBase reel in scene.Reels)
		{
			foreach (IconDrawerBase drawer in reel.IconDrawers)
			{
				drawer.gameObject.AddComponent<BoxCollider2D>();
				TextMeshPro value = Add(drawer.name + "Win", drawer.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
				icon.GetField("WinValue1").SetValue(drawer, value);
				icon.GetField("IconFrame").SetValue(drawer, Add("IconFrame", drawer.transform));
				FieldInfo tap = icon.GetField("TapMe");
				if (tap != null)
				{
					GameObject tapMe = Add("TapMe", drawer.transform);
					tapMe.SetActive(false);
					tap.SetValue(drawer, tapMe);
				}
			}
		}
	}

	/// <summary>NFL: its own glows and a frame on each icon.</summary>
	private static void Nfl(SlotScene scene)
	{
		ReplaceGlows(scene, typeof(NFLWinGlow));
		foreach (ReelDrawerBase reel in scene.Reels)
		{
			foreach (IconDrawerBase icon in reel.IconDrawers)
			{
				((NFLIconDrawer)icon).Frame = Add("Frame", icon.transform, typeof(SpriteRenderer));
			}
		}
	}

	/// <summary>Pirates: icons fall in from a spawner above each reel; one multiplier sign per fall.</summary>
	private static void Pirates(SlotScene scene)
	{
		PiratesSlot slot = (PiratesSlot)scene.Slot;
		((PiratesGraphicsDrawer)scene.Drawer).AudioSource = scene.Sounds.GetComponent<AudioSource>();
		foreach (ReelDrawerBase reel in scene.Reels)
		{
			ReelDrawerSpinType3 falling = (ReelDrawerSpinType3)reel;
			falling.Spawner = Add("Spawner" + (reel.Number + 1), reel.transform, typeof(ObjectSpawner)).GetComponent<ObjectSpawner>();
			falling.DownBorder = Add("DownBorder" + (reel.Number + 1), reel.transform);
			falling.TimeBetweenSpawns = 0.1f;
			falling.SpawnStartDelay = 0.2f;
			falling.DownBorderDeactivatedTime = 0.5f;
		}
		slot.Multipliers = new GameObject[5];
		for (int i = 0; i < slot.Multipliers.Length; i++)
		{
			slot.Multipliers[i] = Add("Multiplier" + (i + 1), scene.Machine);
			slot.Multipliers[i].SetActive(false);
		}
	}

	/// <summary>Camelot: its glows, a frame and particles on each icon, and the Excalibur sword over each reel.</summary>
	private static void Camelot(SlotScene scene)
	{
		ReplaceGlows(scene, typeof(CamelotWinGlow));
		foreach (ReelDrawerBase reel in scene.Reels)
		{
			GameObject sword = Add("sword", reel.transform);
			sword.SetActive(false);
			Add("sword_anim", sword.transform, typeof(Animator));
			sword.AddComponent<CamelotSwordAnimator>();
			foreach (IconDrawerBase icon in reel.IconDrawers)
			{
				CamelotIconDrawer drawer = (CamelotIconDrawer)icon;
				drawer.ParticleRoot = Add("Particles", icon.transform);
				drawer.ParticleRoot.SetActive(false);
				drawer.Particles = new[] { drawer.ParticleRoot.AddComponent<ParticleSystem>() };
			}
		}
	}

	/// <summary>Zombie: the line multiplier signs x2 and x3 the virus lights.</summary>
	private static void Zombie(SlotScene scene)
	{
		scene.Drawer.LineMultiplier = new GameObject[3];
		for (int i = 0; i < scene.Drawer.LineMultiplier.Length; i++)
		{
			scene.Drawer.LineMultiplier[i] = Add("LineMultiplier" + (i + 1), scene.Machine, typeof(SpriteRenderer));
			scene.Drawer.LineMultiplier[i].SetActive(false);
		}
	}
}
