// Stand-in for UnityEngine.Events: the UnityAction delegates and the UnityEvent family, which keep runtime listeners and invoke them in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Runtime listeners are not serialized, as in Unity: a cloned object starts without them.
		[NonSerialized]
		private List<Delegate> calls;

		private List<Delegate> Calls
		{
			get
			{
				if (calls == null)
				{
					calls = new List<Delegate>();
				}
				return calls;
			}
		}

		protected void AddCall(Delegate call)
		{
			if (call != null)
			{
				Calls.Add(call);
			}
		}

		protected void RemoveCall(Delegate call)
		{
			if (call != null)
			{
				Calls.RemoveAll((Delegate d) => d.Equals(call));
			}
		}

		// A snapshot, so listeners may add or remove listeners while the event runs.
		protected Delegate[] GetCalls()
		{
			return Calls.ToArray();
		}

		public void RemoveAllListeners()
		{
			Calls.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveCall(call);
		}

		public void Invoke()
		{
			foreach (Delegate call in GetCalls())
			{
				((UnityAction)call)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveCall(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in GetCalls())
			{
				((UnityAction<T0>)call)(arg0);
			}
		}
	}
}
