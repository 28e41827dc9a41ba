// Stand-in for DOTween's tween types (DG.Tweening.Tween, Tweener, Sequence, TweenCallback, Ease, LoopType): tweens run in simulated time, reach their end value and then call back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360
	}

	// A tween or a sequence. Time runs after its delay; with loops == -1 it never completes.
	public abstract class Tween
	{
		public float timeScale = 1f;

		internal float duration;

		internal float delay;

		internal int loops = 1;

		internal LoopType loopType = LoopType.Restart;

		internal Ease ease = Ease.OutQuad;

		internal bool autoKill = true;

		internal bool independentUpdate;

		internal bool isPlaying = true;

		internal bool isStarted;

		internal bool isComplete;

		internal bool isKilled;

		internal float elapsed;

		internal float delayElapsed;

		internal Sequence sequenceParent;

		internal object target;

		internal TweenCallback onComplete;

		internal TweenCallback onKill;

		public bool IsActive()
		{
			return !isKilled;
		}

		public bool IsPlaying()
		{
			return isPlaying && !isKilled && !isComplete;
		}

		public float Duration(bool includeLoops = true)
		{
			if (!includeLoops)
			{
				return duration;
			}
			return loops < 0 ? float.PositiveInfinity : duration * loops;
		}

		// Time of the whole tween including its delay; infinite loops count as one loop.
		internal float FullDuration
		{
			get
			{
				return delay + duration * Math.Max(1, loops);
			}
		}

		// True when the tween's target is a destroyed engine object.
		internal bool TargetIsGone
		{
			get
			{
				UnityEngine.Object obj = target as UnityEngine.Object;
				return target != null && obj == null;
			}
		}

		// Called once when the tween first runs: captures the start values.
		internal abstract void Startup();

		// Sets the values at eased position k (0 = start, 1 = end of one loop).
		internal abstract void ApplyAt(float k);

		// Brings the tween back to its start values (nested tweens and callbacks included).
		internal virtual void RewindValues()
		{
			if (isStarted)
			{
				ApplyAt(0f);
			}
		}

		// Advances a tween that is driven on its own (not inside a sequence).
		internal void Advance(float dt)
		{
			if (isKilled || isComplete || !isPlaying)
			{
				return;
			}
			dt *= timeScale;
			if (delayElapsed < delay)
			{
				delayElapsed += dt;
				if (delayElapsed < delay)
				{
					return;
				}
				dt = delayElapsed - delay;
				delayElapsed = delay;
			}
			Goto(elapsed + dt);
		}

		// Moves to time t after the delay, sets the values and fires the callbacks that are due.
		internal void Goto(float t)
		{
			if (isKilled)
			{
				return;
			}
			if (TargetIsGone)
			{
				Kill(false);
				return;
			}
			if (!isStarted)
			{
				isStarted = true;
				Startup();
			}
			elapsed = Math.Max(0f, t);
			if (loops >= 0 && elapsed >= duration * loops)
			{
				elapsed = duration * loops;
				bool endsAtStart = loopType == LoopType.Yoyo && loops % 2 == 0 && loops > 0;
				ApplyAt(EaseValue(endsAtStart ? 0f : 1f));
				if (!isComplete)
				{
					isComplete = true;
					isPlaying = false;
					if (onComplete != null)
					{
						onComplete();
					}
					if (autoKill && sequenceParent == null)
					{
						Kill(false);
					}
				}
				return;
			}
			float k = 1f;
			if (duration > 0f)
			{
				int loopIndex = (int)(elapsed / duration);
				k = (elapsed - loopIndex * duration) / duration;
				if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
				{
					k = 1f - k;
				}
			}
			ApplyAt(EaseValue(k));
		}

		internal float EaseValue(float k)
		{
			switch (ease)
			{
				case Ease.Linear:
					return k;
				case Ease.InSine:
					return 1f - (float)Math.Cos(k * Math.PI / 2);
				case Ease.OutSine:
					return (float)Math.Sin(k * Math.PI / 2);
				case Ease.InOutSine:
					return -0.5f * ((float)Math.Cos(Math.PI * k) - 1f);
				case Ease.InQuad:
					return k * k;
				case Ease.InOutQuad:
					return k < 0.5f ? 2f * k * k : 1f - 2f * (1f - k) * (1f - k);
				case Ease.InCubic:
					return k * k * k;
				case Ease.OutCubic:
					return 1f - (1f - k) * (1f - k) * (1f - k);
				case Ease.InOutCubic:
					return k < 0.5f ? 4f * k * k * k : 1f - 4f * (1f - k) * (1f - k) * (1f - k);
				default:
					return 1f - (1f - k) * (1f - k);
			}
		}

		public void Play()
		{
			if (!isKilled)
			{
				isPlaying = true;
			}
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void Rewind()
		{
			RewindValues();
			elapsed = 0f;
			delayElapsed = 0f;
			isComplete = false;
			isPlaying = false;
		}

		public void Restart()
		{
			if (isKilled)
			{
				return;
			}
			Rewind();
			isPlaying = true;
		}

		public void Complete()
		{
			if (isKilled || loops < 0)
			{
				return;
			}
			delayElapsed = delay;
			Goto(duration * loops);
		}

		public void Kill(bool complete = false)
		{
			if (isKilled)
			{
				return;
			}
			if (complete)
			{
				Complete();
				if (isKilled)
				{
					return;
				}
			}
			isKilled = true;
			isPlaying = false;
			if (onKill != null)
			{
				onKill();
			}
		}
	}

	// A tween of one value: the start value is read when it first runs.
	public class Tweener : Tween
	{
		private readonly Func<Action<float>> m_Startup;

		private Action<float> m_Apply;

		// startup reads the start value and returns the setter for an eased position.
		internal Tweener(object target, float duration, Func<Action<float>> startup)
		{
			this.target = target;
			this.duration = Math.Max(0f, duration);
			m_Startup = startup;
			DOTween.Add(this);
		}

		internal override void Startup()
		{
			m_Apply = m_Startup();
		}

		internal override void ApplyAt(float k)
		{
			if (m_Apply != null)
			{
				m_Apply(k);
			}
		}
	}

	// Tweens and callbacks placed on one timeline.
	public sealed class Sequence : Tween
	{
		private sealed class Entry
		{
			public float at;

			public Tween tween;

			public TweenCallback callback;

			public bool fired;
		}

		private readonly List<Entry> m_Entries = new List<Entry>();

		private float m_LastAppendAt;

		private float m_Position;

		internal Sequence()
		{
			ease = Ease.Linear;
			DOTween.Add(this);
		}

		public Sequence Append(Tween t)
		{
			m_LastAppendAt = duration;
			return Insert(duration, t);
		}

		public Sequence Join(Tween t)
		{
			return Insert(m_LastAppendAt, t);
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			if (t == null)
			{
				return this;
			}
			t.sequenceParent = this;
			t.isPlaying = false;
			m_Entries.Add(new Entry { at = atPosition, tween = t });
			duration = Math.Max(duration, atPosition + t.FullDuration);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			return InsertCallback(duration, callback);
		}

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			m_Entries.Add(new Entry { at = atPosition, callback = callback });
			duration = Math.Max(duration, atPosition);
			return this;
		}

		internal override void Startup()
		{
		}

		internal override void ApplyAt(float k)
		{
			float position = k * duration;
			if (position < m_Position)
			{
				RewindValues();
			}
			m_Position = position;
			foreach (Entry entry in m_Entries.ToArray())
			{
				if (isKilled)
				{
					return;
				}
				float local = position - entry.at;
				if (local < 0f)
				{
					continue;
				}
				if (entry.callback != null)
				{
					if (!entry.fired)
					{
						entry.fired = true;
						entry.callback();
					}
					continue;
				}
				Tween t = entry.tween;
				if (t.isKilled || t.isComplete || local < t.delay)
				{
					continue;
				}
				t.delayElapsed = t.delay;
				t.Goto(local - t.delay);
			}
		}

		internal override void RewindValues()
		{
			for (int i = m_Entries.Count - 1; i >= 0; i--)
			{
				Entry entry = m_Entries[i];
				entry.fired = false;
				if (entry.tween != null)
				{
					entry.tween.RewindValues();
					entry.tween.elapsed = 0f;
					entry.tween.delayElapsed = 0f;
					entry.tween.isComplete = false;
				}
			}
			m_Position = 0f;
		}
	}
}
