// Stand-in for UnityEngine.GameObject: components, hierarchy activity, tags, Find*, messages.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();

		internal Transform m_Transform;

		internal bool m_ActiveSelf = true;

		internal string m_Tag = "Untagged";

		internal bool m_IsAsset;

		internal bool m_IsPlaceholder;

		internal bool m_DontDestroyOnLoad;

		internal bool m_PendingDestroy;

		internal bool m_Registered;

		internal Scene m_Scene;

		/// <summary>
		/// In this stub the layer is a plain property that stores any int; Unity logs an error for
		/// layers outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool isStatic { get; set; }

		public GameObject()
			: this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			base.name = name;
			m_Transform = new Transform();
			AttachComponent(m_Transform);
			Engine.RegisterGameObject(this);
		}

		public GameObject(string name, params Type[] components)
			: this(name)
		{
			if (components != null)
			{
				foreach (Type t in components)
				{
					AddComponent(t);
				}
			}
		}

		public GameObject gameObject
		{
			get
			{
				return this;
			}
		}

		public Transform transform
		{
			get
			{
				return m_Transform;
			}
		}

		public bool activeSelf
		{
			get
			{
				return m_ActiveSelf;
			}
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || !m_ActiveSelf)
				{
					return false;
				}
				Transform p = m_Transform.m_Parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		[Obsolete("use activeSelf/SetActive")]
		public bool active
		{
			get
			{
				return activeInHierarchy;
			}
			set
			{
				SetActive(value);
			}
		}

		public string tag
		{
			get
			{
				return m_Tag;
			}
			set
			{
				// This stub stores any string as the tag, while Unity throws a UnityException when
				// the tag is not defined in the Tag Manager.
				m_Tag = value ?? "Untagged";
			}
		}

		public Scene scene
		{
			get
			{
				return m_Scene;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			m_ActiveSelf = value;
			Engine.UpdateActivation(this);
		}

		public bool CompareTag(string tag)
		{
			// This stub only compares strings, so an undefined tag simply gives false; Unity also
			// logs an error for a tag that is not defined.
			return m_Tag == tag;
		}

		internal void AttachComponent(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			Component c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && MatchesTypeName(c.GetType(), type))
				{
					return c;
				}
			}
			return null;
		}

		private static bool MatchesTypeName(Type t, string name)
		{
			for (Type b = t; b != null; b = b.BaseType)
			{
				if (b.Name == name || b.FullName == name)
				{
					return true;
				}
			}
			return false;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					list.Add(c);
				}
			}
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			GetComponents(list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c is T)
				{
					results.Add((T)(object)c);
				}
			}
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return null;
			}
			Component c = GetComponent(type);
			if (c != null)
			{
				return c;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				if (child.m_Destroyed)
				{
					continue;
				}
				c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component c = GetComponentInChildren(typeof(T), includeInactive);
			return c == null ? default(T) : (T)(object)c;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					list.Add(c);
				}
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				if (!child.m_Destroyed)
				{
					child.gameObject.CollectInChildren(type, includeInactive, list);
				}
			}
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			GetComponentsInChildren(includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			GetComponentsInChildren(false, results);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			List<Component> list = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, list);
			foreach (Component c in list)
			{
				results.Add((T)(object)c);
			}
		}

		/// <summary>
		/// Unlike Unity, whose GetComponentInParent by default skips components on inactive
		/// GameObjects, this stub returns the first match found walking up from this object,
		/// whether or not that object is active.
		/// </summary>
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			Component c = GetComponentInParent(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (includeInactive || t.gameObject.activeInHierarchy)
				{
					list.AddRange(t.gameObject.GetComponents(type));
				}
			}
			return list.ToArray();
		}

		public T[] GetComponentsInParent<T>()
		{
			return GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			Component[] found = GetComponentsInParent(typeof(T), includeInactive);
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
			{
				result[i] = (T)(object)found[i];
			}
			return result;
		}

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, true, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, null, false, options);
		}

		public void SendMessageUpwards(string methodName)
		{
			SendMessageUpwards(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			SendMessageUpwards(methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, value, true, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, false, options);
		}

		private void SendMessageUpwards(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				received |= Engine.SendMessage(t.gameObject, methodName, value, hasValue, SendMessageOptions.DontRequireReceiver);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Engine.ReportNoReceiver(this, methodName);
			}
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, true, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			BroadcastMessage(methodName, parameter, true, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, false, options);
		}

		private void BroadcastMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = Broadcast(methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Engine.ReportNoReceiver(this, methodName);
			}
		}

		private bool Broadcast(string methodName, object value, bool hasValue)
		{
			if (!activeInHierarchy)
			{
				return false;
			}
			bool received = Engine.SendMessage(this, methodName, value, hasValue, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				if (!child.m_Destroyed)
				{
					received |= child.gameObject.Broadcast(methodName, value, hasValue);
				}
			}
			return received;
		}

		public static GameObject Find(string name)
		{
			return Engine.FindGameObject(name);
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// An undefined tag gives an empty array in this stub (and null from
		/// FindGameObjectWithTag), unlike Unity, which throws a UnityException for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (go.activeInHierarchy && go.m_Tag == tag)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}
}
