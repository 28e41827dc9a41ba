// Stand-in for UnityEngine.Application: scene loading (deferred to the end of the frame), paths, platform facts, URL/JS calls printed.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		Afrikaans,
		Arabic,
		Basque,
		Belarusian,
		Bulgarian,
		Catalan,
		Chinese,
		Czech,
		Danish,
		Dutch,
		English,
		Estonian,
		Faroese,
		Finnish,
		French,
		German,
		Greek,
		Hebrew,
		Hugarian,
		Icelandic,
		Indonesian,
		Italian,
		Japanese,
		Korean,
		Latvian,
		Lithuanian,
		Norwegian,
		Polish,
		Portuguese,
		Romanian,
		Russian,
		SerboCroatian,
		Slovak,
		Slovenian,
		Spanish,
		Swedish,
		Thai,
		Turkish,
		Ukrainian,
		Vietnamese,
		ChineseSimplified,
		ChineseTraditional,
		Unknown,
		Hungarian = 18
	}

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		private static bool s_InLogCallback;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback handlers = logMessageReceived;
			if (handlers != null && !s_InLogCallback)
			{
				s_InLogCallback = true;
				try
				{
					handlers(condition, stackTrace, type);
				}
				catch (Exception)
				{
				}
				finally
				{
					s_InLogCallback = false;
				}
			}
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestSceneLoad(name, false);
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestSceneLoad(Engine.SceneNameAt(index), false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.RequestSceneLoad(name, true);
		}

		public static void LoadLevelAdditive(int index)
		{
			Engine.RequestSceneLoad(Engine.SceneNameAt(index), true);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Engine.RequestSceneLoadAsync(levelName, false);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return Engine.RequestSceneLoadAsync(Engine.SceneNameAt(index), false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return Engine.RequestSceneLoadAsync(levelName, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			return Engine.RequestSceneLoadAsync(Engine.SceneNameAt(index), true);
		}

		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return Engine.HasScene(levelName);
		}

		public static bool CanStreamedLevelBeLoaded(int levelIndex)
		{
			return Engine.SceneNameAt(levelIndex) != null;
		}

		public static int loadedLevel
		{
			get
			{
				return Engine.s_LoadedLevel;
			}
		}

		public static string loadedLevelName
		{
			get
			{
				return Engine.s_LoadedLevelName ?? "";
			}
		}

		public static bool isLoadingLevel
		{
			get
			{
				return Engine.IsLoadingLevel;
			}
		}

		public static int levelCount
		{
			get
			{
				return Engine.SceneCount;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				return Engine.PersistentDataPath;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				// A cache folder inside persistentDataPath, created on each read. Unity instead
				// gives a separate per-platform cache location.
				string p = Path.Combine(Engine.PersistentDataPath, "cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static string dataPath
		{
			get
			{
				return Path.Combine(Directory.GetCurrentDirectory(), "Data");
			}
		}

		public static string streamingAssetsPath
		{
			get
			{
				return Path.Combine(dataPath, "StreamingAssets");
			}
		}

		public static string absoluteURL
		{
			get
			{
				return Engine.AbsoluteURL ?? "";
			}
		}

		public static RuntimePlatform platform
		{
			get
			{
				return Engine.Platform;
			}
		}

		public static bool isEditor
		{
			get
			{
				return false;
			}
		}

		public static bool isMobilePlatform
		{
			get
			{
				return Engine.Platform == RuntimePlatform.Android || Engine.Platform == RuntimePlatform.IPhonePlayer;
			}
		}

		public static bool isWebPlayer
		{
			get
			{
				return false;
			}
		}

		public static bool isPlaying
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Fixed true: focus loss is never reported here, whereas Unity's value turns false when
		/// the player window loses focus.
		/// </summary>
		public static bool isFocused
		{
			get
			{
				return true;
			}
		}

		public static NetworkReachability internetReachability
		{
			get
			{
				return Engine.InternetReachability;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				return Engine.SystemLanguage;
			}
		}

		public static int targetFrameRate { get; set; }

		public static bool runInBackground { get; set; }

		public static string version
		{
			get
			{
				return Engine.AppVersion;
			}
		}

		public static string unityVersion
		{
			get
			{
				return "5.6.0f3";
			}
		}

		public static string bundleIdentifier
		{
			get
			{
				return Engine.BundleIdentifier;
			}
		}

		public static string identifier
		{
			get
			{
				return Engine.BundleIdentifier;
			}
		}

		public static string productName
		{
			get
			{
				return Engine.ProductName;
			}
		}

		public static string companyName
		{
			get
			{
				return Engine.CompanyName;
			}
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("[url] " + url);
		}

		public static void ExternalEval(string script)
		{
			Console.WriteLine("[js] " + script);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine("[js] " + functionName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")");
		}

		public static void Quit()
		{
			Engine.Quit();
		}
	}
}
