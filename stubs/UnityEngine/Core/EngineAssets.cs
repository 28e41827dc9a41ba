// The engine stand-in's driver, part 4 (no Unity counterpart): serialized-field copy for Instantiate, blank placeholders for null serialized fields, blank assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	public static partial class Engine
	{
		private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Instance fields of the type and its bases, up to (not including) the engine's own base classes.</summary>
		private static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] fields;
			if (s_FieldCache.TryGetValue(type, out fields))
			{
				return fields;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !s_CoreTypes.Contains(t); t = t.BaseType)
			{
				list.AddRange(t.GetFields(FieldFlags));
			}
			fields = list.ToArray();
			s_FieldCache[type] = fields;
			return fields;
		}

		private static bool IsListType(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		private static bool IsPlainSerializableClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || t.ContainsGenericParameters || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
			{
				return false;
			}
			if (t.Namespace != null && t.Namespace.StartsWith("System"))
			{
				return false;
			}
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		private static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				return t.GetArrayRank() == 1 && !e.IsArray && !IsListType(e) && IsSerializableType(e);
			}
			if (IsListType(t))
			{
				Type e = t.GetGenericArguments()[0];
				return !e.IsArray && !IsListType(e) && IsSerializableType(e);
			}
			if (t.IsValueType)
			{
				return !t.IsGenericType || t.IsDefined(typeof(SerializableAttribute), false);
			}
			return IsPlainSerializableClass(t);
		}

		/// <summary>True for a field Unity would serialize: public or [SerializeField], not static/const/readonly/[NonSerialized], of a serializable type.</summary>
		public static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
			{
				return false;
			}
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
			{
				return false;
			}
			return IsSerializableType(f.FieldType);
		}

		private static bool IsEngineSideType(Type t)
		{
			return (t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) || IsStandInType(t);
		}

		private static bool IsStandInType(Type t)
		{
			string n = t.Assembly.GetName().Name;
			return n == "UnityEngine" || n == "Libraries" || n == "Data" || n == "Sdk";
		}

		// ---- Instantiate field copy -----------------------------------------------------------

		private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in FieldsOf(src.GetType()))
			{
				if (f.IsStatic || f.IsLiteral || f.IsInitOnly)
				{
					continue;
				}
				object v = f.GetValue(src);
				if (IsSerializedField(f))
				{
					f.SetValue(dst, DeepCopy(v, map, 0));
				}
				else if (IsStandInType(f.DeclaringType))
				{
					if (v == null || v is string || v.GetType().IsValueType)
					{
						f.SetValue(dst, v);
					}
					else if (v is Object)
					{
						f.SetValue(dst, DeepCopy(v, map, 0));
					}
				}
			}
		}

		private static object DeepCopy(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null field of a plain serializable class stays null in the copy. Unity's
			// serializer does not keep null for such classes: an Instantiated clone gets a new
			// default instance in that field.
			if (v == null)
			{
				return null;
			}
			Object o = v as Object;
			if (o != null || v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			Type t = v.GetType();
			if (v is string || t.IsValueType || depth > 10)
			{
				return v;
			}
			Array a = v as Array;
			if (a != null)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					na.SetValue(DeepCopy(a.GetValue(i), map, depth + 1), i);
				}
				return na;
			}
			if (IsListType(t))
			{
				IList src = (IList)v;
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
				{
					nl.Add(DeepCopy(item, map, depth + 1));
				}
				return nl;
			}
			if (IsPlainSerializableClass(t))
			{
				object copy;
				try
				{
					copy = Activator.CreateInstance(t, true);
				}
				catch (Exception)
				{
					return v;
				}
				foreach (FieldInfo f in FieldsOf(t))
				{
					if (IsSerializedField(f))
					{
						f.SetValue(copy, DeepCopy(f.GetValue(v), map, depth + 1));
					}
				}
				return copy;
			}
			return v;
		}

		// ---- placeholders ---------------------------------------------------------------------

		private class FillContext
		{
			public Dictionary<string, List<GameObject>> ByName;

			public List<GameObject> SceneObjects;
		}

		/// <summary>Fills the null serialized fields of every component on these objects (see DESIGN "Scenes are not written"). sceneObjects: the scene's own objects to link to, or null.</summary>
		private static void FillPlaceholders(List<GameObject> gos, List<GameObject> sceneObjects)
		{
			if (s_FillNesting == 0)
			{
				s_FillBudget = PlaceholderBudget;
			}
			s_FillNesting++;
			try
			{
				FillPlaceholdersInner(gos, sceneObjects);
			}
			finally
			{
				s_FillNesting--;
			}
		}

		private static int s_FillNesting;

		private static int s_FillBudget;

		private static readonly List<Type> s_FillPath = new List<Type>();

		private static void FillPlaceholdersInner(List<GameObject> gos, List<GameObject> sceneObjects)
		{
			FillContext ctx = null;
			if (LinkSceneObjects && sceneObjects != null)
			{
				ctx = new FillContext();
				ctx.SceneObjects = sceneObjects;
				ctx.ByName = new Dictionary<string, List<GameObject>>();
				foreach (GameObject go in sceneObjects)
				{
					List<GameObject> list;
					if (!ctx.ByName.TryGetValue(go.name, out list))
					{
						list = new List<GameObject>();
						ctx.ByName[go.name] = list;
					}
					list.Add(go);
				}
			}
			foreach (GameObject go in gos.ToArray())
			{
				if (go.m_Destroyed)
				{
					continue;
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!(c is Transform) && !c.m_Destroyed)
					{
						FillObject(c, go, 0, ctx);
					}
				}
			}
		}

		private static void FillObject(object target, GameObject owner, int depth, FillContext ctx)
		{
			foreach (FieldInfo f in FieldsOf(target.GetType()))
			{
				if (!IsSerializedField(f))
				{
					continue;
				}
				string ns = f.DeclaringType.Namespace;
				if ((ns != null && ns.StartsWith("UnityEngine")) || IsStandInType(f.DeclaringType))
				{
					continue;
				}
				object v = f.GetValue(target);
				string key = f.DeclaringType.Name + "." + f.Name;
				if (v == null)
				{
					object made = MakeValue(f.FieldType, f.Name, key, owner, depth, ctx);
					if (made != null)
					{
						f.SetValue(target, made);
					}
				}
				else if (depth < 8 && IsPlainSerializableClass(v.GetType()) && !s_FillPath.Contains(v.GetType()))
				{
					s_FillPath.Add(v.GetType());
					FillObject(v, owner, depth + 1, ctx);
					s_FillPath.RemoveAt(s_FillPath.Count - 1);
				}
				else if (depth < 8 && (v is IList) && !(v is Array && ((Array)v).Rank != 1))
				{
					foreach (object item in (IList)v)
					{
						if (item != null && IsPlainSerializableClass(item.GetType()) && !s_FillPath.Contains(item.GetType()))
						{
							s_FillPath.Add(item.GetType());
							FillObject(item, owner, depth + 1, ctx);
							s_FillPath.RemoveAt(s_FillPath.Count - 1);
						}
					}
				}
			}
		}

		private static int LengthFor(string key, int fallback)
		{
			int n;
			return ArrayLengths.TryGetValue(key, out n) ? n : fallback;
		}

		private static object MakeValue(Type t, string name, string key, GameObject owner, int depth, FillContext ctx)
		{
			if (t == typeof(string))
			{
				return "";
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				return MakeObjectValue(t, name, key, owner, depth, ctx);
			}
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array arr = Array.CreateInstance(e, LengthFor(key, DefaultArrayLength));
				for (int i = 0; i < arr.Length; i++)
				{
					arr.SetValue(MakeElement(e, name + "[" + i + "]", key, owner, depth, ctx), i);
				}
				return arr;
			}
			if (IsListType(t))
			{
				Type e = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				int n = LengthFor(key, typeof(Object).IsAssignableFrom(e) ? DefaultArrayLength : 0);
				for (int i = 0; i < n; i++)
				{
					list.Add(MakeElement(e, name + "[" + i + "]", key, owner, depth, ctx));
				}
				return list;
			}
			if (depth < 8 && IsPlainSerializableClass(t) && !s_FillPath.Contains(t))
			{
				object instance;
				try
				{
					instance = Activator.CreateInstance(t, true);
				}
				catch (Exception)
				{
					return null;
				}
				s_FillPath.Add(t);
				try
				{
					FillObject(instance, owner, depth + 1, ctx);
				}
				finally
				{
					s_FillPath.RemoveAt(s_FillPath.Count - 1);
				}
				return instance;
			}
			return null;
		}

		private static object MakeElement(Type e, string name, string key, GameObject owner, int depth, FillContext ctx)
		{
			if (e.IsValueType)
			{
				return Activator.CreateInstance(e);
			}
			return MakeValue(e, name, key, owner, depth, ctx);
		}

		private static Object MakeObjectValue(Type t, string name, string key, GameObject owner, int depth, FillContext ctx)
		{
			if (s_FillBudget <= 0)
			{
				return null;
			}
			s_FillBudget--;
			if (PlaceholderFactory != null)
			{
				Object made = PlaceholderFactory(t, key);
				if (made != null && t.IsInstanceOfType(made))
				{
					return made;
				}
			}
			bool isGo = t == typeof(GameObject);
			bool isComp = typeof(Component).IsAssignableFrom(t);
			if ((isGo || isComp) && s_Prefabs.ContainsKey(key))
			{
				GameObject prefab = PrefabAsset(key, key);
				if (isGo)
				{
					return prefab;
				}
				Component pc = prefab.GetComponent(t);
				if (pc != null)
				{
					return pc;
				}
			}
			if (isGo)
			{
				GameObject linked = LinkGameObject(ctx, name);
				return linked ?? BlankChild(name, owner);
			}
			if (isComp)
			{
				Component linked = LinkComponent(ctx, t, name);
				if (linked != null)
				{
					return linked;
				}
				if (depth >= PlaceholderDepth)
				{
					return null;
				}
				Type ct = t.IsAbstract && !IsEngineSideType(t) ? null : ConcreteType(t);
				if (ct == null)
				{
					return null;
				}
				GameObject go = BlankChild(name, owner);
				if (ct.Namespace == "UnityEngine.UI" || ct == typeof(RectTransform))
				{
					MakeRectTransform(go);
				}
				Component c = AddComponent(go, ct);
				if (c != null && !(c is Transform))
				{
					FillObject(c, go, depth + 1, ctx);
				}
				return c;
			}
			if (t == typeof(Object))
			{
				return BlankChild(name, owner);
			}
			return MakeBlank(t, name);
		}

		private static GameObject LinkGameObject(FillContext ctx, string name)
		{
			List<GameObject> list;
			if (ctx != null && ctx.ByName.TryGetValue(name, out list) && list.Count == 1 && !list[0].m_Destroyed)
			{
				return list[0];
			}
			return null;
		}

		private static Component LinkComponent(FillContext ctx, Type t, string name)
		{
			if (ctx == null)
			{
				return null;
			}
			List<GameObject> named;
			if (ctx.ByName.TryGetValue(name, out named) && named.Count == 1 && !named[0].m_Destroyed)
			{
				Component c = named[0].GetComponent(t);
				if (c != null)
				{
					return c;
				}
			}
			if (IsEngineSideType(t) || typeof(Transform).IsAssignableFrom(t))
			{
				return null;
			}
			Component only = null;
			foreach (GameObject go in ctx.SceneObjects)
			{
				if (go.m_Destroyed)
				{
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					if (!c.m_Destroyed && t.IsInstanceOfType(c))
					{
						if (only != null)
						{
							return null;
						}
						only = c;
					}
				}
			}
			return only;
		}

		private static GameObject BlankChild(string name, GameObject owner)
		{
			GameObject go = new GameObject(name);
			go.m_IsPlaceholder = true;
			if (owner != null && !owner.m_Destroyed)
			{
				if (owner.m_Transform is RectTransform)
				{
					MakeRectTransform(go);
				}
				go.m_Transform.m_Parent = owner.m_Transform;
				owner.m_Transform.m_Children.Add(go.m_Transform);
			}
			return go;
		}

		// ---- assets ---------------------------------------------------------------------------

		private static string LastSegment(string path)
		{
			if (path == null)
			{
				return "";
			}
			int i = path.LastIndexOf('/');
			return i < 0 ? path : path.Substring(i + 1);
		}

		private static Action<GameObject> FindPrefab(string path)
		{
			Action<GameObject> build;
			if (path != null && s_Prefabs.TryGetValue(path, out build))
			{
				return build;
			}
			string last = LastSegment(path);
			foreach (KeyValuePair<string, Action<GameObject>> kv in s_Prefabs)
			{
				if (LastSegment(kv.Key) == last)
				{
					return kv.Value;
				}
			}
			return null;
		}

		private static GameObject PrefabAsset(string path, string cacheKey)
		{
			Object cached;
			if (s_AssetCache.TryGetValue("prefab|" + cacheKey, out cached) && cached != null)
			{
				return (GameObject)cached;
			}
			GameObject go = MakeAssetGameObject(LastSegment(path), FindPrefab(path));
			s_AssetCache["prefab|" + cacheKey] = go;
			return go;
		}

		private static GameObject MakeAssetGameObject(string name, Action<GameObject> build)
		{
			s_AssetDepth++;
			try
			{
				GameObject go = new GameObject(name);
				if (build != null)
				{
					try
					{
						build(go);
					}
					catch (Exception e)
					{
						ReportException(e);
					}
				}
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				FillPlaceholders(tree, null);
				return go;
			}
			finally
			{
				s_AssetDepth--;
			}
		}

		/// <summary>What Resources.Load / AssetBundle.LoadAsset return: PlaceholderFactory's answer, else a registered prefab or blank asset GameObject (for GameObject/Component/Object), else a blank of the type. The same asset for the same path and type.</summary>
		public static Object LoadAsset(string path, Type type)
		{
			if (type == null)
			{
				type = typeof(Object);
			}
			string cacheKey = type.FullName + "|" + path;
			Object cached;
			if (s_AssetCache.TryGetValue(cacheKey, out cached) && cached != null)
			{
				return cached;
			}
			Object result = null;
			if (PlaceholderFactory != null)
			{
				result = PlaceholderFactory(type, path);
				if (result != null && !type.IsInstanceOfType(result))
				{
					result = null;
				}
			}
			// Unity's Resources.Load gives null for a path with no asset, and null for a Component
			// type the loaded prefab lacks. Here an unknown path still yields a blank asset
			// GameObject or blank object. A Component that the prefab lacks is added to it.
			if (result == null)
			{
				if (type == typeof(Object) || type == typeof(GameObject))
				{
					result = PrefabAsset(path, path);
				}
				else if (typeof(Component).IsAssignableFrom(type))
				{
					GameObject go = PrefabAsset(path, path);
					Component c = go.GetComponent(type);
					if (c == null)
					{
						Type ct = ConcreteType(type);
						if (ct != null)
						{
							s_AssetDepth++;
							try
							{
								c = AddComponent(go, ct);
								if (c != null && !(c is Transform))
								{
									FillObject(c, go, 0, null);
								}
							}
							finally
							{
								s_AssetDepth--;
							}
						}
					}
					result = c;
				}
				else
				{
					result = MakeBlank(type, LastSegment(path));
				}
			}
			if (result != null)
			{
				s_AssetCache[cacheKey] = result;
			}
			return result;
		}

		/// <summary>A blank engine object of that type (or its first concrete subclass), named; for GameObject/Component types a blank asset GameObject.</summary>
		public static Object MakeBlank(Type type, string name)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				return MakeAssetGameObject(name, null);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				return LoadAsset(name, type);
			}
			Type t = ConcreteType(type);
			if (t == null)
			{
				return null;
			}
			Object o;
			if (typeof(ScriptableObject).IsAssignableFrom(t))
			{
				o = ScriptableObject.CreateInstance(t);
			}
			else
			{
				o = CreateWithDefaults(t) as Object;
			}
			if (o != null)
			{
				o.name = name ?? "";
			}
			return o;
		}

		private static object CreateWithDefaults(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
			}
			catch (TargetInvocationException)
			{
			}
			ConstructorInfo best = null;
			foreach (ConstructorInfo c in t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (best == null || c.GetParameters().Length < best.GetParameters().Length)
				{
					best = c;
				}
			}
			if (best != null)
			{
				ParameterInfo[] ps = best.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					Type pt = ps[i].ParameterType;
					if (pt == typeof(int) || pt == typeof(float) || pt == typeof(double) || pt == typeof(long))
					{
						args[i] = Convert.ChangeType(2, pt);
					}
					else if (pt == typeof(string))
					{
						args[i] = "";
					}
					else if (pt.IsValueType)
					{
						args[i] = Activator.CreateInstance(pt);
					}
				}
				try
				{
					return best.Invoke(args);
				}
				catch (TargetInvocationException)
				{
				}
			}
			return FormatterServices.GetUninitializedObject(t);
		}
	}
}
