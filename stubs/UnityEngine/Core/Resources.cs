// Stand-in for UnityEngine.Resources, ResourceRequest and TextAsset: every load returns a blank placeholder asset of the asked type.
using System;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private byte[] m_Bytes;

		public TextAsset()
			: this("")
		{
		}

		public TextAsset(string text)
		{
			m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
		}

		public string text
		{
			get
			{
				return Encoding.UTF8.GetString(m_Bytes);
			}
		}

		public byte[] bytes
		{
			get
			{
				return m_Bytes;
			}
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset
		{
			get
			{
				return m_Asset;
			}
		}
	}

	public sealed class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			return Engine.LoadAsset(path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Engine.LoadAsset(path, typeof(T));
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			// Unity returns the assets found in the folder; here the count comes from
			// Engine.LoadAllCount and item i is loaded from path + "/" + i.
			Object[] result = new Object[Engine.LoadAllCount];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = Engine.LoadAsset(path + "/" + i, systemTypeInstance);
			}
			return result;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			T[] result = new T[Engine.LoadAllCount];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = (T)Engine.LoadAsset(path + "/" + i, typeof(T));
			}
			return result;
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		/// <summary>
		/// Finishes before returning, unlike Unity, where the request completes over later frames.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest();
			r.m_Asset = Load(path, type);
			r.SetDone();
			return r;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.SetDone();
			return op;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}
}
