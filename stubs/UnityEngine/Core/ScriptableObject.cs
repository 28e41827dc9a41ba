// Stand-in for UnityEngine.ScriptableObject: a data asset made by CreateInstance (Awake/OnEnable called).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className, false);
				if (t != null && typeof(ScriptableObject).IsAssignableFrom(t))
				{
					return CreateInstance(t);
				}
			}
			// A name that matches no type gives null silently here, whereas Unity also logs a
			// warning that the instance couldn't be created.
			return null;
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.CallScriptableMessages(so);
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}
}
