// Stand-in for UnityEngine.Object: base of all engine objects; destroyed objects compare equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public class Object
	{
		private static int s_NextInstanceID;

		private int m_InstanceID;

		private string m_Name;

		internal bool m_Destroyed;

		public HideFlags hideFlags { get; set; }

		public virtual string name
		{
			get
			{
				return m_Name ?? "";
			}
			set
			{
				m_Name = value;
			}
		}

		public Object()
		{
			s_NextInstanceID++;
			m_InstanceID = s_NextInstanceID;
		}

		internal Object CloneShallow()
		{
			Object o = (Object)MemberwiseClone();
			s_NextInstanceID++;
			o.m_InstanceID = s_NextInstanceID;
			return o;
		}

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object))
			{
				return false;
			}
			return CompareBaseObjects(this, o);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal static bool IsAlive(Object o)
		{
			return (object)o != null && !o.m_Destroyed;
		}

		private static bool CompareBaseObjects(Object a, Object b)
		{
			bool aNull = !IsAlive(a);
			bool bNull = !IsAlive(b);
			if (aNull && bNull)
			{
				return true;
			}
			if (aNull || bNull)
			{
				return false;
			}
			return ReferenceEquals(a, b);
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static Object Instantiate(Object original)
		{
			return Engine.InstantiateObject(original, null, false, null, null);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Engine.InstantiateObject(original, parent, false, null, null);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Engine.InstantiateObject(original, parent, instantiateInWorldSpace, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.InstantiateObject(original, null, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Engine.InstantiateObject(original, parent, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.InstantiateObject(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Engine.InstantiateObject(original, parent, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Engine.InstantiateObject(original, parent, worldPositionStays, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.InstantiateObject(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Engine.InstantiateObject(original, parent, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.DestroyObject(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.DestroyObject(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>
		/// This stub ignores allowDestroyingAssets and destroys the object either way, whereas
		/// Unity refuses to destroy an asset and logs an error unless that flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			Engine.DestroyNow(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Engine.DestroyObject(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t)
		{
			Engine.DestroyObject(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Engine.MarkDontDestroyOnLoad(target);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = Engine.FindObjects(type, false, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.FindObjects(type, false, false);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = Engine.FindObjects(typeof(T), false, false);
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
			{
				result[i] = (T)found[i];
			}
			return result;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Engine.FindObjects(type, true, false);
		}
	}
}
