// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): hands on to the Engine scene table.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal string m_Name;

		internal int m_BuildIndex;

		internal int m_Handle;

		public string name
		{
			get
			{
				return m_Name ?? "";
			}
		}

		public int buildIndex
		{
			get
			{
				return m_Handle == 0 ? -1 : m_BuildIndex;
			}
		}

		public bool isLoaded
		{
			get
			{
				return m_Handle != 0 && Engine.IsSceneHandleLoaded(m_Handle);
			}
		}

		public bool IsValid()
		{
			return m_Handle != 0;
		}

		/// <summary>
		/// Built from the name alone, so any folder the scene sits in is lost, unlike Unity, which
		/// returns the real asset path.
		/// </summary>
		public string path
		{
			get
			{
				return "Assets/" + name + ".unity";
			}
		}

		public int rootCount
		{
			get
			{
				return GetRootGameObjects().Length;
			}
		}

		public GameObject[] GetRootGameObjects()
		{
			return Engine.RootObjectsOfScene(m_Handle);
		}

		public override int GetHashCode()
		{
			return m_Handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene && ((Scene)other).m_Handle == m_Handle;
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return a.m_Handle == b.m_Handle;
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return a.m_Handle != b.m_Handle;
		}
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static event Action<Scene> sceneUnloaded;

		public static event Action<Scene, Scene> activeSceneChanged;

		internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if (sceneLoaded != null)
			{
				sceneLoaded(scene, mode);
			}
		}

		internal static void RaiseSceneUnloaded(Scene scene)
		{
			if (sceneUnloaded != null)
			{
				sceneUnloaded(scene);
			}
		}

		internal static void RaiseActiveSceneChanged(Scene previous, Scene next)
		{
			if (activeSceneChanged != null)
			{
				activeSceneChanged(previous, next);
			}
		}

		/// <summary>
		/// Always 1, unlike Unity, which counts every loaded scene, additive ones included.
		/// </summary>
		public static int sceneCount
		{
			get
			{
				return 1;
			}
		}

		public static int sceneCountInBuildSettings
		{
			get
			{
				return Engine.SceneCount;
			}
		}

		public static Scene GetActiveScene()
		{
			return Engine.s_ActiveScene;
		}

		public static void LoadScene(string sceneName)
		{
			Engine.RequestSceneLoad(sceneName, false);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Engine.RequestSceneLoad(sceneName, mode == LoadSceneMode.Additive);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.RequestSceneLoad(Engine.SceneNameAt(sceneBuildIndex), false);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			Engine.RequestSceneLoad(Engine.SceneNameAt(sceneBuildIndex), mode == LoadSceneMode.Additive);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Engine.RequestSceneLoadAsync(sceneName, false);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return Engine.RequestSceneLoadAsync(sceneName, mode == LoadSceneMode.Additive);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return Engine.RequestSceneLoadAsync(Engine.SceneNameAt(sceneBuildIndex), false);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			return Engine.RequestSceneLoadAsync(Engine.SceneNameAt(sceneBuildIndex), mode == LoadSceneMode.Additive);
		}

		public static Scene GetSceneByName(string name)
		{
			return Engine.SceneByName(name);
		}
	}
}
