// Own coroutine runner for code without a MonoBehaviour of its own: DoCoroutine runs the routine on a hidden host object that is made on first use and kept across scene loads.
using System.Collections;
using UnityEngine;

public class StaticCoroutine : MonoBehaviour
{
	private static StaticCoroutine _host;

	public static void DoCoroutine(IEnumerator routine)
	{
		if (_host == null)
		{
			GameObject hostObject = new GameObject("StaticCoroutine");
			DontDestroyOnLoad(hostObject);
			_host = hostObject.AddComponent<StaticCoroutine>();
		}
		_host.StartCoroutine(routine);
	}
}
