// Own holder of one loaded asset bundle, as AssetBundleManager.GetLoadedAssetBundle hands it back.
using UnityEngine;

public class LoadedAssetBundle
{
	public AssetBundle m_AssetBundle;

	public LoadedAssetBundle(AssetBundle assetBundle)
	{
		m_AssetBundle = assetBundle;
	}
}
