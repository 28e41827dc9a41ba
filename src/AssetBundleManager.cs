// Own asset-bundle cache (static): bundles downloaded with WWW.LoadFromCacheOrDownload are kept by url and version, and those loaded for AssetLoaderBase also by url, until they are unloaded.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleManager
{
	private static readonly Dictionary<string, AssetBundle> m_LegacyAssetBundles = new Dictionary<string, AssetBundle>();

	private static readonly Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

	private static readonly Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();

	private static string LegacyKey(string url, int version)
	{
		return url + version.ToString();
	}

	/// <summary>
	/// The bundle downloaded from the url in this version, or null while it is not loaded.
	/// </summary>
	public static AssetBundle getAssetBundleLegacy(string url, int version)
	{
		AssetBundle bundle;
		if (m_LegacyAssetBundles.TryGetValue(AssetBundleManager.LegacyKey(url, version), out bundle))
		{
			return bundle;
		}
		return null;
	}

	public static IEnumerator downloadAssetBundleLegacy(string url, int version)
	{
		string key = AssetBundleManager.LegacyKey(url, version);
		if (m_LegacyAssetBundles.ContainsKey(key))
		{
			yield break;
		}
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			m_DownloadingErrors[url] = www.error;
			Debug.LogError("Asset bundle " + url + " was not downloaded: " + www.error);
		}
		else if (www.assetBundle == null)
		{
			m_DownloadingErrors[url] = url + " is not a valid asset bundle.";
			Debug.LogError(m_DownloadingErrors[url]);
		}
		else if (!m_LegacyAssetBundles.ContainsKey(key))
		{
			m_DownloadingErrors.Remove(url);
			m_LegacyAssetBundles[key] = www.assetBundle;
		}
		www.Dispose();
	}

	public static void UnloadLegacy(string url, int version, bool unloadAllLoadedObjects)
	{
		string key = AssetBundleManager.LegacyKey(url, version);
		AssetBundle bundle;
		if (m_LegacyAssetBundles.TryGetValue(key, out bundle))
		{
			m_LegacyAssetBundles.Remove(key);
			List<string> names = new List<string>();
			foreach (KeyValuePair<string, LoadedAssetBundle> loaded in m_LoadedAssetBundles)
			{
				if (loaded.Value.m_AssetBundle == bundle)
				{
					names.Add(loaded.Key);
				}
			}
			foreach (string name in names)
			{
				m_LoadedAssetBundles.Remove(name);
			}
			if (bundle != null)
			{
				bundle.Unload(unloadAllLoadedObjects);
			}
		}
	}

	/// <summary>
	/// Downloads the bundle (once) and keeps it under its url for GetLoadedAssetBundle.
	/// </summary>
	public static IEnumerator LoadAssetBundle(string url, int version)
	{
		yield return AssetBundleManager.downloadAssetBundleLegacy(url, version);
		AssetBundle bundle = AssetBundleManager.getAssetBundleLegacy(url, version);
		if (bundle != null)
		{
			m_LoadedAssetBundles[url] = new LoadedAssetBundle(bundle);
		}
	}

	/// <summary>
	/// The bundle loaded under this name, or null with the download error (if any) in error.
	/// </summary>
	public static LoadedAssetBundle GetLoadedAssetBundle(string bundleName, out string error)
	{
		if (m_DownloadingErrors.TryGetValue(bundleName, out error))
		{
			return null;
		}
		LoadedAssetBundle bundle;
		if (m_LoadedAssetBundles.TryGetValue(bundleName, out bundle))
		{
			return bundle;
		}
		return null;
	}

	public static void UnloadAllAssetBundles()
	{
		foreach (AssetBundle bundle in m_LegacyAssetBundles.Values)
		{
			if (bundle != null)
			{
				bundle.Unload(false);
			}
		}
		m_LegacyAssetBundles.Clear();
		m_LoadedAssetBundles.Clear();
		m_DownloadingErrors.Clear();
	}
}
