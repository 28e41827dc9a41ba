// Stand-in for Stan's Assets singletons SA_Singleton<T> (.Instance) and ISN_Singleton<T> (.instance): on first access they find the live component or create a GameObject with it (DontDestroyOnLoad).
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = SA_SingletonHost.FindOrCreate<T>();
			}
			return _instance;
		}
	}
}

public abstract class ISN_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = SA_SingletonHost.FindOrCreate<T>();
			}
			return _instance;
		}
	}
}

internal static class SA_SingletonHost
{
	internal static T FindOrCreate<T>() where T : MonoBehaviour
	{
		T found = Object.FindObjectOfType<T>();
		if (found != null)
		{
			return found;
		}
		GameObject go = new GameObject(typeof(T).Name);
		Object.DontDestroyOnLoad(go);
		return go.AddComponent<T>();
	}
}
