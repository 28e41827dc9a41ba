// The engine stand-in's driver, part 2 (no Unity counterpart): object registry, activation, AddComponent, Instantiate, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		// ---- registry -------------------------------------------------------------------------

		internal static void RegisterGameObject(GameObject go)
		{
			if (s_AssetDepth > 0)
			{
				go.m_IsAsset = true;
				return;
			}
			go.m_Registered = true;
			go.m_Scene = s_ActiveScene;
			s_GameObjects.Add(go);
			if (s_Recording != null)
			{
				s_Recording.Add(go);
			}
			if (s_Suspend > 0)
			{
				s_PendingActivation.Add(go);
			}
		}

		internal static bool IsLive(GameObject go)
		{
			return go != null && go.m_Registered && !go.m_Destroyed;
		}

		/// <summary>Every live GameObject (active or not), in creation order.</summary>
		public static GameObject[] GetAllGameObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_GameObjects)
			{
				if (!go.m_Destroyed)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}

		internal static List<GameObject> AllGameObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_GameObjects)
			{
				if (!go.m_Destroyed)
				{
					list.Add(go);
				}
			}
			return list;
		}

		/// <summary>Every live component of that type (or assignable to it), on active and (if includeInactive) inactive objects, in creation order.</summary>
		public static Component[] FindComponents(Type type, bool includeInactive = true)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in s_GameObjects)
			{
				if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy))
				{
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
					{
						list.Add(c);
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>Every live GameObject with that name (active and, if includeInactive, inactive).</summary>
		public static GameObject[] FindGameObjects(string name, bool includeInactive = true)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_GameObjects)
			{
				if (!go.m_Destroyed && go.name == name && (includeInactive || go.activeInHierarchy))
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}

		internal static Object[] FindObjects(Type type, bool includeInactive, bool firstOnly)
		{
			List<Object> list = new List<Object>();
			// For Object, just as for GameObject, only GameObjects are listed here. Unity's
			// FindObjectsOfType(typeof(Object)) also returns components and other loaded objects.
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				foreach (GameObject go in s_GameObjects)
				{
					if (!go.m_Destroyed && (includeInactive || go.activeInHierarchy))
					{
						list.Add(go);
						if (firstOnly)
						{
							break;
						}
					}
				}
				return list.ToArray();
			}
			foreach (GameObject go in s_GameObjects)
			{
				if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy))
				{
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
					{
						list.Add(c);
						if (firstOnly)
						{
							return list.ToArray();
						}
					}
				}
			}
			return list.ToArray();
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name == null)
			{
				return null;
			}
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in s_GameObjects)
				{
					if (!go.m_Destroyed && go.name == name && go.activeInHierarchy)
					{
						return go;
					}
				}
				return null;
			}
			bool rootOnly = name.StartsWith("/");
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? "" : path.Substring(slash + 1);
			foreach (GameObject go in s_GameObjects)
			{
				if (go.m_Destroyed || go.name != first || (rootOnly && go.m_Transform.m_Parent != null))
				{
					continue;
				}
				Transform t = rest.Length == 0 ? go.m_Transform : go.m_Transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		internal static int GetRootIndex(Transform t)
		{
			int i = 0;
			foreach (GameObject go in s_GameObjects)
			{
				if (go.m_Destroyed || go.m_Transform.m_Parent != null)
				{
					continue;
				}
				if (go.m_Transform == t)
				{
					return i;
				}
				i++;
			}
			return 0;
		}

		internal static void MarkDontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (c != null)
			{
				go = c.gameObject;
			}
			// The flag is set on any GameObject, root or not. Unity applies DontDestroyOnLoad only
			// to root GameObjects and warns for a child.
			if (go != null)
			{
				go.m_DontDestroyOnLoad = true;
			}
		}

		// ---- activation -----------------------------------------------------------------------

		internal static void OnParentChanged(GameObject go)
		{
			UpdateActivation(go);
		}

		internal static void UpdateActivation(GameObject go)
		{
			if (!IsLive(go))
			{
				return;
			}
			if (s_Suspend > 0)
			{
				AddPending(go);
				return;
			}
			ApplyActivationTree(go);
		}

		private static void AddPending(GameObject go)
		{
			if (!s_PendingActivation.Contains(go))
			{
				s_PendingActivation.Add(go);
			}
			foreach (Transform c in go.m_Transform.m_Children)
			{
				AddPending(c.gameObject);
			}
		}

		private static void FlushActivation()
		{
			if (s_Suspend > 0)
			{
				return;
			}
			while (s_PendingActivation.Count > 0)
			{
				GameObject[] list = s_PendingActivation.ToArray();
				s_PendingActivation.Clear();
				foreach (GameObject go in list)
				{
					ApplyActivation(go);
				}
			}
		}

		private static void ApplyActivationTree(GameObject go)
		{
			ApplyActivation(go);
			foreach (Transform c in go.m_Transform.m_Children.ToArray())
			{
				if (!c.m_Destroyed)
				{
					ApplyActivationTree(c.gameObject);
				}
			}
		}

		private static void ApplyActivation(GameObject go)
		{
			if (!IsLive(go))
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
				{
					continue;
				}
				ApplyActivation(mb);
			}
		}

		private static void ApplyActivation(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			if (go.activeInHierarchy && !go.m_Destroyed)
			{
				if (!mb.m_Awoken)
				{
					mb.m_Awoken = true;
					CallMessage(mb, "Awake", null);
				}
				if (mb.m_Enabled && !mb.m_EnableCalled && !mb.m_Destroyed && go.activeInHierarchy)
				{
					mb.m_EnableCalled = true;
					CallMessage(mb, "OnEnable", null);
				}
			}
			else
			{
				if (mb.m_EnableCalled)
				{
					mb.m_EnableCalled = false;
					CallMessage(mb, "OnDisable", null);
				}
				StopAllCoroutines(mb);
			}
		}

		internal static void UpdateEnabled(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_Destroyed || !IsLive(mb.m_GameObject) || !mb.m_Awoken || s_Suspend > 0)
			{
				return;
			}
			if (mb.m_Enabled && !mb.m_EnableCalled && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_EnableCalled = true;
				CallMessage(mb, "OnEnable", null);
			}
			else if (!mb.m_Enabled && mb.m_EnableCalled)
			{
				mb.m_EnableCalled = false;
				CallMessage(mb, "OnDisable", null);
			}
		}

		// ---- AddComponent ---------------------------------------------------------------------

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go == null || go.m_Destroyed || type == null)
			{
				return null;
			}
			if (type == typeof(Transform))
			{
				return go.m_Transform;
			}
			if (type == typeof(RectTransform))
			{
				return MakeRectTransform(go);
			}
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
			{
				Print(LogType.Error, "AddComponent asking for invalid type " + type.Name);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
				{
					if (req != null && go.GetComponent(req) == null)
					{
						AddComponent(go, req.IsAbstract ? ConcreteType(req) : req);
					}
				}
			}
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException tie)
			{
				ReportException(tie.InnerException ?? tie);
				return null;
			}
			go.AttachComponent(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && IsLive(go))
			{
				s_Behaviours.Add(mb);
				if (s_Suspend > 0)
				{
					if (!s_PendingActivation.Contains(go))
					{
						s_PendingActivation.Add(go);
					}
				}
				else
				{
					ApplyActivation(mb);
				}
			}
			return c;
		}

		private static RectTransform MakeRectTransform(GameObject go)
		{
			RectTransform existing = go.m_Transform as RectTransform;
			if (existing != null)
			{
				return existing;
			}
			Transform old = go.m_Transform;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = go;
			rt.m_LocalPosition = old.m_LocalPosition;
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null)
			{
				int i = old.m_Parent.m_Children.IndexOf(old);
				old.m_Parent.m_Children[i] = rt;
			}
			foreach (Transform child in old.m_Children)
			{
				child.m_Parent = rt;
				rt.m_Children.Add(child);
			}
			old.m_Children.Clear();
			int index = go.m_Components.IndexOf(old);
			go.m_Components[index] = rt;
			go.m_Transform = rt;
			old.m_Destroyed = true;
			return rt;
		}

		private static readonly Dictionary<Type, Type> s_ConcreteCache = new Dictionary<Type, Type>();

		/// <summary>The type itself if it can be made, else its first concrete subclass (by full name) among the loaded assemblies; null if none.</summary>
		internal static Type ConcreteType(Type type)
		{
			if (!type.IsAbstract && !type.IsInterface)
			{
				return type;
			}
			Type found;
			if (s_ConcreteCache.TryGetValue(type, out found))
			{
				return found;
			}
			found = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && type.IsAssignableFrom(t))
					{
						if (found == null || string.CompareOrdinal(t.FullName, found.FullName) < 0)
						{
							found = t;
						}
					}
				}
			}
			s_ConcreteCache[type] = found;
			return found;
		}

		// ---- Destroy --------------------------------------------------------------------------

		internal static void DestroyObject(Object obj, float t)
		{
			if ((object)obj == null || obj.m_Destroyed)
			{
				return;
			}
			if (t > 0f)
			{
				s_TimedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.m_PendingDestroy = true;
			}
			if (!s_PendingDestroy.Contains(obj))
			{
				s_PendingDestroy.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed)
			{
				return;
			}
			s_PendingDestroy.Remove(obj);
			DoDestroy(obj);
		}

		private static void FlushDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list)
				{
					DoDestroy(o);
				}
			}
		}

		private static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.m_Transform.m_Children)
			{
				CollectTree(c.gameObject, list);
			}
		}

		private static void DoDestroy(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree)
				{
					g.m_PendingDestroy = true;
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_EnableCalled)
						{
							mb.m_EnableCalled = false;
							CallMessage(mb, "OnDisable", null);
						}
					}
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_Awoken)
						{
							CallMessage(mb, "OnDestroy", null);
						}
					}
				}
				Transform p = go.m_Transform.m_Parent;
				if (p != null)
				{
					p.m_Children.Remove(go.m_Transform);
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components)
					{
						ForgetComponent(c);
					}
					g.m_Destroyed = true;
					s_GameObjects.Remove(g);
					s_PendingActivation.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Print(LogType.Error, "Destroying the transform component is not allowed. Destroy the GameObject instead.");
					return;
				}
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					if (mb.m_EnableCalled)
					{
						mb.m_EnableCalled = false;
						CallMessage(mb, "OnDisable", null);
					}
					if (mb.m_Awoken)
					{
						CallMessage(mb, "OnDestroy", null);
					}
				}
				ForgetComponent(comp);
				if (comp.m_GameObject != null)
				{
					comp.m_GameObject.m_Components.Remove(comp);
				}
				return;
			}
			obj.m_Destroyed = true;
		}

		private static void ForgetComponent(Component c)
		{
			c.m_Destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				s_Behaviours.Remove(mb);
				StopAllCoroutines(mb);
				CancelInvoke(mb, null);
			}
		}

		// ---- Instantiate ----------------------------------------------------------------------

		internal static Object InstantiateObject(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_Destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcComp != null)
			{
				srcGo = srcComp.m_GameObject;
			}
			if (srcGo == null)
			{
				Object copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> created = new List<GameObject>();
			GameObject clone;
			s_Suspend++;
			try
			{
				clone = CloneTree(srcGo, map, created);
				clone.name = srcGo.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in map)
				{
					Component a = kv.Key as Component;
					if (a != null && !(a is Transform))
					{
						CopyFields(a, (Component)kv.Value, map);
					}
				}
				Transform ct = clone.m_Transform;
				Transform st = srcGo.m_Transform;
				if (parent != null)
				{
					if (worldPositionStays && st.m_Parent != null)
					{
						ct.m_LocalPosition = st.position;
						ct.m_LocalRotation = st.rotation;
						ct.m_LocalScale = st.lossyScale;
					}
					ct.SetParent(parent, worldPositionStays);
				}
				else if (st.m_Parent != null)
				{
					ct.m_LocalPosition = st.position;
					ct.m_LocalRotation = st.rotation;
					ct.m_LocalScale = st.lossyScale;
				}
				if (position.HasValue)
				{
					ct.position = position.Value;
				}
				if (rotation.HasValue)
				{
					ct.rotation = rotation.Value;
				}
				if (srcGo.m_IsAsset || srcGo.m_IsPlaceholder)
				{
					FillPlaceholders(created, null);
				}
			}
			finally
			{
				s_Suspend--;
			}
			FlushActivation();
			if (srcComp != null)
			{
				Object mapped;
				return map.TryGetValue(srcComp, out mapped) ? mapped : null;
			}
			return clone;
		}

		private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject go = new GameObject(src.name);
			created.Add(go);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Tag = src.m_Tag;
			go.layer = src.layer;
			go.isStatic = src.isStatic;
			map[src] = go;
			Transform st = src.m_Transform;
			RectTransform srt = st as RectTransform;
			if (srt != null)
			{
				MakeRectTransform(go).CopyLayoutFrom(srt);
			}
			Transform t = go.m_Transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			map[st] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component nc;
				try
				{
					nc = (Component)Activator.CreateInstance(c.GetType(), true);
				}
				catch (TargetInvocationException tie)
				{
					ReportException(tie.InnerException ?? tie);
					continue;
				}
				go.AttachComponent(nc);
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					((Behaviour)nc).m_Enabled = b.m_Enabled;
				}
				MonoBehaviour mb = nc as MonoBehaviour;
				if (mb != null && IsLive(go))
				{
					s_Behaviours.Add(mb);
				}
				map[c] = nc;
			}
			foreach (Transform child in st.m_Children)
			{
				if (child.m_Destroyed)
				{
					continue;
				}
				GameObject cc = CloneTree(child.gameObject, map, created);
				cc.m_Transform.m_Parent = t;
				t.m_Children.Add(cc.m_Transform);
			}
			return go;
		}
	}
}
