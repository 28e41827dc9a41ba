// The scene table: each scene name the game loads, with the project's MonoBehaviours that scene must hold for the code to run, on GameObjects named as the code looks them up.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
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
	}

	/// <summary>Objects every scene of the game carries: the ones that keep themselves across scene loads, and the popup and font resources under a singletonOST root.</summary>
	private static void Common()
	{
		GameObject singletons = Add("Singletons", null, typeof(singletonOST));
		FontsController fonts = Add("FontsController", singletons.transform, typeof(FontsController)).GetComponent<FontsController>();
		fonts.PopupsJson = Data("Popups.json");
		fonts.FacebookPostsAsset = Data("FacebookPosts.json");
		Add("PopupsContainer", singletons.transform, typeof(PopupsContainer));
		Add("NetworkRequests", null, typeof(NetworkRequests));
		Add("Service", null, typeof(Service));
		Add("AWSMobileController", null, typeof(AWSMobileController));
		Add("Canvas", null, typeof(Canvas));
	}

	private static void LoginPage()
	{
		Common();
		Add("ResourceInitializer", null, typeof(ResourceInitializer));
		GameObject page = Add("LoginPage", null, typeof(LoginPage));
		GameObject canvas = GameObject.Find("Canvas");
		Add("GuestButton", canvas.transform, typeof(Image), typeof(Button)).SetActive(false);
		Add("FacebookButton", canvas.transform, typeof(Image), typeof(Button)).SetActive(false);
		Add("GameCenterButton", canvas.transform, typeof(Image), typeof(Button)).SetActive(false);
		Add("StartScreenLocalizer", canvas.transform, typeof(StartScreenLocalizer));
	}

	private static void Preloader(bool hidden)
	{
		Common();
		PreloaderController preloader = Add("Preloader", null, typeof(PreloaderController)).GetComponent<PreloaderController>();
		preloader.Hidden = hidden;
	}

	private static void Lobby()
	{
		Common();
		Add("Lobby", null, typeof(Lobby));
		Add("LobbyGui", null, typeof(LobbyGui));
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
