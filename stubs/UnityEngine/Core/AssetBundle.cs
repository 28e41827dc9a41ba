// Stand-in for UnityEngine.AssetBundle, AssetBundleRequest and AssetBundleCreateRequest: bundles hand out blank placeholder assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;

		internal Object[] m_AllAssets;

		public AssetBundleRequest()
		{
		}

		public Object asset
		{
			get
			{
				return m_Asset;
			}
		}

		public Object[] allAssets
		{
			get
			{
				return m_AllAssets ?? (m_Asset == null ? new Object[0] : new Object[] { m_Asset });
			}
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_AssetBundle;

		public AssetBundle assetBundle
		{
			get
			{
				return m_AssetBundle;
			}
		}
	}

	public class AssetBundle : Object
	{
		private bool m_Unloaded;

		internal string m_Url;

		public AssetBundle()
		{
		}

		public Object mainAsset
		{
			get
			{
				return LoadAsset(name, typeof(GameObject));
			}
		}

		public bool isStreamedSceneAssetBundle { get; set; }

		/// <summary>
		/// Any name counts as contained until Unload. Unity answers true only for assets actually
		/// in the bundle.
		/// </summary>
		public bool Contains(string name)
		{
			return !m_Unloaded;
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public Object LoadAsset(string name, Type type)
		{
			if (m_Unloaded)
			{
				return null;
			}
			return Engine.LoadAsset(name, type);
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		[Obsolete("use LoadAsset")]
		public Object Load(string name)
		{
			return LoadAsset(name);
		}

		[Obsolete("use LoadAsset")]
		public Object Load(string name, Type type)
		{
			return LoadAsset(name, type);
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			return LoadAssetAsync(name, typeof(Object));
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest();
			r.m_Asset = LoadAsset(name, type);
			r.SetDone();
			return r;
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name)
		{
			return LoadAssetAsync(name, typeof(T));
		}

		[Obsolete("use LoadAssetAsync")]
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return LoadAssetAsync(name, type);
		}

		public Object[] LoadAllAssets()
		{
			return LoadAllAssets(typeof(Object));
		}

		public Object[] LoadAllAssets(Type type)
		{
			if (m_Unloaded)
			{
				return new Object[0];
			}
			return new Object[] { LoadAsset(name, type) };
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			return new T[] { LoadAsset<T>(name) };
		}

		public string[] GetAllScenePaths()
		{
			return new string[0];
		}

		public string[] GetAllAssetNames()
		{
			return new string[0];
		}

		/// <summary>
		/// The argument is ignored: objects already loaded survive even with true, where Unity
		/// destroys them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Unloaded = true;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			AssetBundle b = new AssetBundle();
			b.name = System.IO.Path.GetFileNameWithoutExtension(path);
			return b;
		}

		/// <summary>
		/// The bytes are ignored and a nameless, empty bundle comes back. Unity parses them and
		/// returns null when they hold no bundle.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return new AssetBundle();
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			AssetBundleCreateRequest r = new AssetBundleCreateRequest();
			r.m_AssetBundle = new AssetBundle();
			r.SetDone();
			return r;
		}

		[Obsolete("use LoadFromMemory")]
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			return new AssetBundle();
		}
	}
}
