// The engine stand-in's driver, part 3 (no Unity counterpart): coroutine scheduler and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		// ---- coroutines -----------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Print(LogType.Error, "Coroutine couldn't be started: routine is null");
				return null;
			}
			if (owner.m_Destroyed)
			{
				return null;
			}
			if (owner.m_GameObject != null && !owner.m_GameObject.activeInHierarchy)
			{
				Print(LogType.Error, "Coroutine couldn't be started because the the game object '" + owner.m_GameObject.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_MethodName = methodName;
			co.m_Routine = routine;
			co.m_Stack.Add(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo m = FindSendTarget(owner.GetType(), methodName, value, hasValue);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Print(LogType.Error, "Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e;
			try
			{
				e = (IEnumerator)m.Invoke(owner, ArgsFor(m, new object[] { value }));
			}
			catch (TargetInvocationException tie)
			{
				ReportException(tie.InnerException ?? tie);
				return null;
			}
			return StartCoroutine(owner, e, methodName);
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Owner != owner || co.m_Done)
				{
					continue;
				}
				if ((routine != null && co.m_Routine == routine) || (coroutine != null && co == coroutine) || (methodName != null && co.m_MethodName == methodName))
				{
					Finish(co);
				}
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Owner == owner)
				{
					Finish(co);
				}
			}
		}

		private static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Stack.Clear();
			co.m_Wait = null;
			s_Coroutines.Remove(co);
		}

		private static bool OwnerAlive(Coroutine co)
		{
			MonoBehaviour o = co.m_Owner;
			if (o.m_Destroyed)
			{
				return false;
			}
			return o.m_GameObject == null || (!o.m_GameObject.m_Destroyed && o.m_GameObject.activeInHierarchy);
		}

		/// <summary>Runs the coroutine until its next yield (or its end) and records what it waits for.</summary>
		private static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (!OwnerAlive(co))
				{
					Finish(co);
					return;
				}
				IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					ReportException(e);
					Finish(co);
					return;
				}
				if (co.m_Done)
				{
					return;
				}
				if (!moved)
				{
					co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
					if (co.m_Stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object cur = top.Current;
				co.m_WaitFrame = Time.frameCount;
				if (cur == null)
				{
					co.m_Wait = s_NextFrame;
					return;
				}
				WaitForSeconds ws = cur as WaitForSeconds;
				if (ws != null)
				{
					co.m_Wait = ws;
					co.m_WaitUntilTime = Time.time + ws.m_Seconds;
					return;
				}
				if (cur is WaitForEndOfFrame)
				{
					co.m_Wait = s_EndOfFrame;
					return;
				}
				if (cur is WaitForFixedUpdate)
				{
					co.m_Wait = s_FixedUpdate;
					return;
				}
				Coroutine other = cur as Coroutine;
				if (other != null)
				{
					if (other.m_Done)
					{
						continue;
					}
					co.m_Wait = other;
					return;
				}
				AsyncOperation op = cur as AsyncOperation;
				if (op != null)
				{
					co.m_Wait = op;
					return;
				}
				IEnumerator nested = cur as IEnumerator;
				if (nested != null)
				{
					co.m_Stack.Add(nested);
					continue;
				}
				co.m_Wait = s_NextFrame;
				return;
			}
		}

		private static bool IsReady(Coroutine co, object phase)
		{
			object w = co.m_Wait;
			if (w == s_NextFrame || w == s_FixedUpdate)
			{
				return w == phase && Time.frameCount > co.m_WaitFrame;
			}
			if (w == s_EndOfFrame)
			{
				return w == phase;
			}
			if (phase != s_NextFrame)
			{
				return false;
			}
			if (w is WaitForSeconds)
			{
				return Time.frameCount > co.m_WaitFrame && Time.time + 0.0001f >= co.m_WaitUntilTime;
			}
			Coroutine other = w as Coroutine;
			if (other != null)
			{
				return other.m_Done;
			}
			AsyncOperation op = w as AsyncOperation;
			if (op != null)
			{
				return op.isDone;
			}
			return true;
		}

		private static void ResumeCoroutines(object phase)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done)
				{
					continue;
				}
				if (!OwnerAlive(co))
				{
					Finish(co);
					continue;
				}
				if (IsReady(co, phase))
				{
					co.m_Wait = null;
					Step(co);
				}
			}
		}

		// ---- Invoke ---------------------------------------------------------------------------

		internal static void AddInvoke(MonoBehaviour mb, string methodName, float time, float repeatRate)
		{
			if (repeatRate == 0f)
			{
				repeatRate = FrameTime;
			}
			InvokeEntry e = new InvokeEntry();
			e.Target = mb;
			e.Method = methodName;
			e.Time = Time.time + Math.Max(0f, time);
			e.Rate = repeatRate;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string methodName)
		{
			s_Invokes.RemoveAll(e => e.Target == mb && (methodName == null || e.Method == methodName));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string methodName)
		{
			return s_Invokes.Exists(e => e.Target == mb && (methodName == null || e.Method == methodName));
		}

		private static void RunInvokes()
		{
			if (s_Invokes.Count == 0)
			{
				return;
			}
			List<InvokeEntry> due = s_Invokes.FindAll(e => e.Time <= Time.time + 0.0001f);
			due.Sort((a, b) => a.Time.CompareTo(b.Time));
			foreach (InvokeEntry e in due)
			{
				if (!s_Invokes.Contains(e))
				{
					continue;
				}
				if (e.Target.m_Destroyed)
				{
					s_Invokes.Remove(e);
					continue;
				}
				if (e.Rate > 0f)
				{
					e.Time += e.Rate;
					if (e.Time <= Time.time + 0.0001f)
					{
						e.Time = Time.time + e.Rate;
					}
				}
				else
				{
					s_Invokes.Remove(e);
				}
				MethodInfo m = FindSendTarget(e.Target.GetType(), e.Method, null, false);
				if (m == null || m.GetParameters().Length != 0)
				{
					Print(LogType.Error, "Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
					continue;
				}
				Invoke(e.Target, m, null);
			}
		}
	}
}
