// Own base for components that take prefabs from asset bundles: Load downloads a bundle by its url through AssetBundleManager (once) and hands back one GameObject asset from it.
using System;
using System.Collections;
using UnityEngine;

public class AssetLoaderBase : MonoBehaviour
{
	/// <summary>
	/// Nothing to prepare beyond a frame: AssetBundleManager keeps its own cache.
	/// </summary>
	protected IEnumerator Initialize()
	{
		yield return null;
	}

	/// <summary>
	/// onLoaded gets the asset only when the bundle and the asset were found; otherwise the error
	/// is logged and the caller keeps its own value.
	/// </summary>
	protected IEnumerator Load(string bundleUrl, string assetName, Action<GameObject> onLoaded)
	{
		string error;
		LoadedAssetBundle loaded = AssetBundleManager.GetLoadedAssetBundle(bundleUrl, out error);
		if (loaded == null)
		{
			yield return StartCoroutine(AssetBundleManager.LoadAssetBundle(bundleUrl, Convert.ToInt32(UserData.BuildVersion)));
			loaded = AssetBundleManager.GetLoadedAssetBundle(bundleUrl, out error);
		}
		if (loaded == null)
		{
			Debug.LogError("Asset bundle not loaded: " + bundleUrl + " " + error);
			yield break;
		}
		AssetBundleRequest request = loaded.m_AssetBundle.LoadAssetAsync(assetName, typeof(GameObject));
		yield return request;
		GameObject asset = request.asset as GameObject;
		if (asset == null)
		{
			Debug.LogError("Asset " + assetName + " not found in " + bundleUrl);
			yield break;
		}
		onLoaded(asset);
	}
}
