// Stand-in for the UnityEngine coroutine yield types (YieldInstruction, Coroutine, WaitFor*, CustomYieldInstruction, AsyncOperation).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;

		internal string m_MethodName;

		internal IEnumerator m_Routine;

		internal readonly System.Collections.Generic.List<IEnumerator> m_Stack = new System.Collections.Generic.List<IEnumerator>();

		internal object m_Wait;

		internal float m_WaitUntilTime;

		internal int m_WaitFrame;

		internal bool m_Done;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get
			{
				return null;
			}
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float m_WaitUntil;

		public float waitTime { get; set; }

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
			m_WaitUntil = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting
		{
			get
			{
				return Time.realtimeSinceStartup < m_WaitUntil;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get
			{
				return !m_Predicate();
			}
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get
			{
				return m_Predicate();
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		private bool m_IsDone;

		private Action<AsyncOperation> m_Completed;

		public float progress { get; internal set; }

		public bool allowSceneActivation { get; set; }

		public int priority { get; set; }

		public AsyncOperation()
		{
			allowSceneActivation = true;
		}

		public bool isDone
		{
			get
			{
				return m_IsDone;
			}
		}

		public event Action<AsyncOperation> completed
		{
			add
			{
				if (m_IsDone)
				{
					value(this);
				}
				else
				{
					m_Completed += value;
				}
			}
			remove
			{
				m_Completed -= value;
			}
		}

		internal void SetDone()
		{
			if (m_IsDone)
			{
				return;
			}
			m_IsDone = true;
			progress = 1f;
			if (m_Completed != null)
			{
				Action<AsyncOperation> c = m_Completed;
				m_Completed = null;
				try
				{
					c(this);
				}
				catch (Exception e)
				{
					Engine.ReportException(e);
				}
			}
		}
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message)
			: base(message)
		{
		}

		public UnityException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException()
		{
		}

		public MissingReferenceException(string message)
			: base(message)
		{
		}
	}
}
