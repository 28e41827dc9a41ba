// Stand-in for UnityEngine.Animation (legacy), AnimationState, AnimationClip and WrapMode: play state against simulated time; nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public class AnimationClip : Object
	{
		// A blank clip lasts one second.
		float m_Length = 1f;

		public AnimationClip()
		{
		}

		/// <summary>
		/// Fixed at one second; a Unity clip's length comes from its keyframes.
		/// </summary>
		public float length { get { return m_Length; } }
		public float frameRate { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
	}

	public class AnimationState
	{
		internal Animation m_Animation;
		bool m_Enabled;
		float m_Speed = 1f;
		// Simulated time at which the state's time was m_TimeAtStart.
		float m_StartSimTime;
		float m_TimeAtStart;
		WrapMode m_WrapMode;

		public AnimationState()
		{
			weight = 1f;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float weight { get; set; }
		public int layer { get; set; }

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public WrapMode wrapMode
		{
			get
			{
				if (m_WrapMode != WrapMode.Default)
				{
					return m_WrapMode;
				}
				if (m_Animation != null && m_Animation.wrapMode != WrapMode.Default)
				{
					return m_Animation.wrapMode;
				}
				return clip != null ? clip.wrapMode : WrapMode.Default;
			}
			set { m_WrapMode = value; }
		}

		bool Repeats
		{
			get
			{
				WrapMode w = wrapMode;
				return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever;
			}
		}

		float RawTime
		{
			get
			{
				if (!m_Enabled)
				{
					return m_TimeAtStart;
				}
				return m_TimeAtStart + (Time.time - m_StartSimTime) * m_Speed;
			}
		}

		public float time
		{
			get
			{
				float t = RawTime;
				if (Repeats)
				{
					return t;
				}
				return Mathf.Clamp(t, 0f, length);
			}
			set
			{
				m_TimeAtStart = value;
				m_StartSimTime = Time.time;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 1f; }
			set { time = value * length; }
		}

		public float speed
		{
			get { return m_Speed; }
			set
			{
				m_TimeAtStart = RawTime;
				m_StartSimTime = Time.time;
				m_Speed = value;
			}
		}

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value == m_Enabled)
				{
					return;
				}
				m_TimeAtStart = RawTime;
				m_StartSimTime = Time.time;
				m_Enabled = value;
			}
		}

		internal bool Finished
		{
			get
			{
				if (Repeats)
				{
					return false;
				}
				float t = RawTime;
				return m_Speed >= 0f ? t >= length : t <= 0f;
			}
		}

		internal bool IsPlaying
		{
			get { return m_Enabled && !Finished; }
		}

		internal void Begin()
		{
			if (m_Enabled && Finished)
			{
				// A finished clip rewinds, as Unity does when a clip ends.
				m_Enabled = false;
				m_TimeAtStart = 0f;
			}
			else if (!m_Enabled && !Repeats)
			{
				float t = m_TimeAtStart;
				if (m_Speed >= 0f ? t >= length : t <= 0f)
				{
					m_TimeAtStart = m_Speed >= 0f ? 0f : length;
				}
			}
			enabled = true;
		}

		internal void End()
		{
			m_Enabled = false;
			m_TimeAtStart = 0f;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		AnimationClip m_Clip;

		public Animation()
		{
			playAutomatically = true;
		}

		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public bool playAutomatically { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }

		/// <summary>
		/// An unknown name creates a state with a blank clip here, where Unity returns null.
		/// </summary>
		public AnimationState this[string name]
		{
			get { return GetState(name, true); }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States)
				{
					if (s.IsPlaying)
					{
						return true;
					}
				}
				return false;
			}
		}

		// States are made on demand: scenes are not loaded, so any clip name the code plays exists as a blank clip.
		AnimationState GetState(string name, bool create)
		{
			if (name == null)
			{
				return null;
			}
			foreach (AnimationState s in m_States)
			{
				if (s.name == name)
				{
					return s;
				}
			}
			if (!create)
			{
				return null;
			}
			AnimationClip c = m_Clip != null && m_Clip.name == name ? m_Clip : new AnimationClip();
			c.name = name;
			return AddState(c, name);
		}

		AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState state = new AnimationState();
			state.m_Animation = this;
			state.clip = c;
			state.name = name;
			m_States.Add(state);
			return state;
		}

		string DefaultName
		{
			get
			{
				if (m_Clip == null)
				{
					m_Clip = new AnimationClip();
					m_Clip.name = "Default";
				}
				return m_Clip.name;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = GetState(newName, false);
			if (s != null)
			{
				m_States.Remove(s);
			}
			AddState(clip, newName);
		}

		public void RemoveClip(string clipName)
		{
			AnimationState s = GetState(clipName, false);
			if (s != null)
			{
				m_States.Remove(s);
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = GetState(name, false);
			return s != null ? s.clip : null;
		}

		public int GetClipCount()
		{
			return m_States.Count;
		}

		public bool Play()
		{
			return Play(DefaultName, PlayMode.StopSameLayer);
		}

		public bool Play(PlayMode mode)
		{
			return Play(DefaultName, mode);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		/// <summary>
		/// A name with no clip gets a blank one-second state and true here; Unity returns false.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = GetState(animation, true);
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState s in m_States)
			{
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer))
				{
					s.End();
				}
			}
			state.Begin();
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		/// <summary>
		/// fadeLength is ignored: the state starts at once rather than fading in.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		/// <summary>
		/// Plays at once instead of after the current animations end, and returns the state itself
		/// rather than Unity's queued copy.
		/// </summary>
		public AnimationState PlayQueued(string animation)
		{
			Play(animation);
			return GetState(animation, false);
		}

		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState s = GetState(animation, true);
			s.weight = targetWeight;
			s.Begin();
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States)
			{
				s.End();
			}
		}

		public void Stop(string name)
		{
			AnimationState s = GetState(name, false);
			if (s != null)
			{
				s.End();
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = GetState(name, false);
			return s != null && s.IsPlaying;
		}

		public void Rewind()
		{
			foreach (AnimationState s in m_States)
			{
				s.time = 0f;
			}
		}

		public void Rewind(string name)
		{
			AnimationState s = GetState(name, false);
			if (s != null)
			{
				s.time = 0f;
			}
		}

		/// <summary>
		/// Does nothing here; Unity applies the current states to the object.
		/// </summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.GetEnumerator();
		}
	}
}
