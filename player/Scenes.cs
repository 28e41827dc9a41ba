// The scene table: each scene name the game loads, with the project's MonoBehaviours that scene must hold for the code to run, on GameObjects named as the code looks them up.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Folder of the data files that ship with the game (src/Resources), found beside the program or up the tree.</summary>
	public static string DataFolder = FindDataFolder();

	public static void Register()
	{
		Engine.RegisterScene("LoginPage", LoginPage);
		Engine.RegisterScene("PreloaderPage", () => Preloader(false));
		Engine.RegisterScene("HiddenPreloaderPage", () => Preloader(true));
		Engine.RegisterScene("Preloader", () => Preloader(false));
		Engine.RegisterScene("Lobby", Lobby);
		// The other scenes the code loads; the features that play in them give them their objects.
		foreach (string name in new[] { "WheelOfFortune", "wheel_of_fortune", "risk_game_new", "Odissey", "Dinner", "West", "Main_scene_new", "Lobby3Dtest", "UM_NotificationsExample" })
		{
			Engine.RegisterScene(name, Common);
		}
		for (int i = 0; i < SlotManager.SlotNames.Length; i++)
		{
			Engine.RegisterScene(SlotManager.SlotNames[i], Common);
			for (int stage = 1; stage <= BonusStages[i]; stage++)
			{
				Engine.RegisterScene(SlotManager.SlotNames[i] + "BonusGame" + stage, Common);
			}
		}
		Field("LobbyLevelLoader.ProgressBar", typeof(Slider));
		Field("LobbyLevelStateManager.LevelIcon", typeof(Image));
		Field("PreloaderController.ProgressBar", typeof(UISlider));
		// The popups of PopupsContainer: each prefab with its script, its localizer and the TweenScale that opens and closes it.
		Field("PopupsContainer.NewUpdatePopup", typeof(NewUpdatePopup), typeof(NewUpdateLocalizer), typeof(TweenScale));
		Field("PopupsContainer.ServerNotRespondPopup", typeof(ServerNotRespondLocalizer), typeof(TweenScale));
		Field("PopupsContainer.NoConnectionPopup", typeof(NoInternetConnectionPopup), typeof(NoInternetConnectionLocalizer), typeof(TweenScale));
		Field("PopupsContainer.SomethingWrongPopup", typeof(SomethingWrongLocalizer), typeof(TweenScale));
		Field("PopupsContainer.MaintenancePopup", typeof(MaintenancePopup), typeof(TweenScale));
		// Every text asset of the scenes holds JSON texts; a blank one is an empty object.
		Engine.PlaceholderFactory = (type, key) => type == typeof(TextAsset) ? new TextAsset("{}") : null;
		// Each feature group fills its scenes and prefabs in its own file (Scenes.<Group>.cs); later ones may replace a scene registered above.
		RegisterLobbyScenes();
		RegisterShopPopups();
		RegisterSocialScenes();
		RegisterSlotScenes();
		RegisterSlotMachines();
		RegisterBonusStages();
		RegisterMoreBonusStages();
		RegisterCheats();
	}

	static partial void RegisterLobbyScenes();
	static partial void RegisterShopPopups();
	static partial void RegisterSocialScenes();
	static partial void RegisterSlotScenes();
	static partial void RegisterSlotMachines();
	static partial void RegisterBonusStages();
	static partial void RegisterMoreBonusStages();
	static partial void RegisterCheats();

	/// <summary>The objects each feature group adds to the Lobby scene.</summary>
	static partial void FillLobbyFeatures(Lobby lobby, Transform canvas);
	static partial void FillLobbyShop(Lobby lobby, Transform canvas);
	static partial void FillLobbySocial(Lobby lobby, Transform canvas);
	static partial void FillLobbyCheats(Lobby lobby, Transform canvas);

	/// <summary>A null serialized GameObject field (key "DeclaringType.field"), or a prefab, that the code uses with these components on it.</summary>
	private static void Field(string key, params Type[] components)
	{
		Engine.RegisterPrefab(key, go => Components(go, components));
	}

	private static void Components(GameObject go, params Type[] components)
	{
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
	}

	/// <summary>Objects every scene of the game carries: the ones that keep themselves across scene loads, and the popup and font resources under a singletonOST root.</summary>
	private static void Common()
	{
		GameObject singletons = Add("Singletons", null, typeof(singletonOST));
		FontsController fonts = Add("FontsController", singletons.transform, typeof(FontsController)).GetComponent<FontsController>();
		fonts.PopupsJson = Data("Popups.json");
		Add("PopupsContainer", singletons.transform, typeof(PopupsContainer));
		Add("GlobalTimer", singletons.transform, typeof(GlobalTimer), typeof(AppSuspensionHandler));
		Add("NetworkRequests", null, typeof(NetworkRequests));
		Add("Service", null, typeof(Service));
		Add("Canvas", null, typeof(Canvas));
	}

	private static void LoginPage()
	{
		Common();
		// Kept across scene loads; OnPostLoginEven initialises it in this flow only.
		Add("AWSMobileController", null, typeof(AWSMobileController));
		Add("ResourceInitializer", null, typeof(ResourceInitializer));
		LoginPage page = Add("LoginPage", null, typeof(LoginPage)).GetComponent<LoginPage>();
		GameObject canvas = GameObject.Find("Canvas");
		page.GuestButton = Add("GuestButton", canvas.transform, typeof(Image), typeof(Button));
		page.GuestButton.SetActive(false);
		page.GuestButton.GetComponent<Button>().onClick.AddListener(page.GuestButtonClick);
		page.FacebookButton = Add("FacebookButton", canvas.transform, typeof(Image), typeof(Button));
		page.FacebookButton.SetActive(false);
		page.FacebookButton.GetComponent<Button>().onClick.AddListener(page.FacebookButtonClick);
		page.GameCenterButton = Add("GameCenterButton", canvas.transform, typeof(Image), typeof(Button));
		page.GameCenterButton.SetActive(false);
		page.GameCenterButton.GetComponent<Button>().onClick.AddListener(page.GameCenterButtonClick);
		Add("StartScreenLocalizer", canvas.transform, typeof(StartScreenLocalizer));
	}

	private static void Preloader(bool hidden)
	{
		Common();
		PreloaderController preloader = Add("Preloader", null, typeof(PreloaderController)).GetComponent<PreloaderController>();
		preloader.Hidden = hidden;
		// The panel the slot's preloader picture is put on.
		Add("Panel1", null, typeof(RectTransform));
	}

	/// <summary>Level at which each slot tile (slot id 1..13) unlocks, as the server stand-in counts it.</summary>
	private static readonly int[] SlotLevels = { 1, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24 };

	/// <summary>Bonus stages of each slot (slot id 1..13), as the server stand-in serves their bundles.</summary>
	private static readonly int[] BonusStages = { 3, 2, 1, 3, 3, 3, 3, 1, 1, 3, 1, 1, 1 };

	/// <summary>The sale names Lobby.CheckSales and SlotGui.CheckSales match against OffersManager.ActiveSaleName ("sale_" + the offer key).</summary>
	private static readonly string[] Sales = { "sale_newcomer", "sale_nfl", "sale_valentine", "sale_patrick", "sale_camelot", "sale_beerfest", "sale_gems" };

	private static void Lobby()
	{
		Common();
		Transform canvas = GameObject.Find("Canvas").transform;
		Lobby lobby = Add("Lobby", null, typeof(LobbyGui), typeof(Lobby)).GetComponent<Lobby>();
		LobbyLevelLoaderManager manager = Add("Levels", canvas, typeof(RectTransform), typeof(LobbyLevelLoaderManager)).GetComponent<LobbyLevelLoaderManager>();
		lobby.Levels = new List<LobbyLevelLoader>();
		for (int i = 0; i < SlotManager.SlotNames.Length; i++)
		{
			GameObject tile = Add(SlotManager.SlotNames[i], manager.transform, typeof(Image), typeof(Button), typeof(LobbyLevelLoader));
			LobbyLevelLoader level = tile.GetComponent<LobbyLevelLoader>();
			// The tile's state panel is a child: it reaches the tile's loader and button through its parent.
			Add("State", tile.transform, typeof(LobbyLevelStateManager));
			level.LevelName = SlotManager.SlotNames[i];
			level.SlotID = i + 1;
			level.LevelToUnlock = SlotLevels[i];
			level.LobbyObject = lobby;
			tile.GetComponent<Button>().onClick.AddListener(level.ClickLoadConditional);
			level.Manager = manager;
			level.StateManager = tile.GetComponentInChildren<LobbyLevelStateManager>(true);
			lobby.Levels.Add(level);
		}
		lobby.LevelsWeb = new List<LobbyLevelLoader>();
		Add("LobbyLocalizer", canvas, typeof(LobbyLocalizer));
		// One sale tab per offer the server can run, each with its countdown, shown while its offer is active.
		lobby.AllSales = new List<GameObject>();
		foreach (string sale in Sales)
		{
			GameObject tab = Add(sale + "SaleTab", canvas, typeof(Image), typeof(Button));
			tab.SetActive(false);
			SaleTab(tab, sale);
			lobby.AllSales.Add(tab);
		}
		FillLobbyFeatures(lobby, canvas);
		FillLobbyShop(lobby, canvas);
		FillLobbySocial(lobby, canvas);
		FillLobbyCheats(lobby, canvas);
	}

	/// <summary>A sale tab's countdown label, and its click that shows the running sale's popup again.</summary>
	private static void SaleTab(GameObject tab, string sale)
	{
		SalesTimer timer = tab.AddComponent<SalesTimer>();
		timer.TimerFor = sale;
		timer.Timer = Label(tab.name + "Timer", tab.transform);
		Wire(tab, timer, "ShowPromotion");
	}

	private static GameObject Add(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		return go;
	}

	private static TextAsset Data(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(DataFolder, file)));
	}

	private static string FindDataFolder()
	{
		for (DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(typeof(Scenes).Assembly.Location)); dir != null; dir = dir.Parent)
		{
			string candidate = Path.Combine(dir.FullName, "src", "Resources");
			if (Directory.Exists(candidate))
			{
				return candidate;
			}
		}
		return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
	}
}
