// Stand-in for UnityEngine.Animator, RuntimeAnimatorController, AnimatorStateInfo and StateMachineBehaviour: parameters and current state kept as state; nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController()
		{
		}

		/// <summary>
		/// Always empty, whatever clips a Unity controller holds.
		/// </summary>
		public AnimationClip[] animationClips
		{
			get { return new AnimationClip[0]; }
		}
	}

	public struct AnimatorStateInfo
	{
		internal int m_FullPath;
		internal int m_Name;
		internal float m_NormalizedTime;
		internal float m_Length;
		internal float m_Speed;
		internal bool m_Loop;

		public int fullPathHash { get { return m_FullPath; } }
		public int shortNameHash { get { return m_Name; } }
		public int nameHash { get { return m_FullPath; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public bool loop { get { return m_Loop; } }

		public bool IsName(string name)
		{
			int h = Animator.StringToHash(name);
			return h == m_FullPath || h == m_Name;
		}
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public class Animator : Behaviour
	{
		// A blank state lasts one second.
		const float StateLength = 1f;

		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		HashSet<string> m_Triggers = new HashSet<string>();
		string m_State = "";
		int m_StateHash;
		float m_StateStartTime;
		float m_StateStartNormalized;
		float m_Speed = 1f;

		public Animator()
		{
		}

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }

		public float speed
		{
			get { return m_Speed; }
			set
			{
				m_StateStartNormalized = CurrentNormalizedTime;
				m_StateStartTime = Time.time;
				m_Speed = value;
			}
		}

		public bool isInitialized
		{
			get { return true; }
		}

		public static int StringToHash(string name)
		{
			// Stable string hash (FNV-1a), so equal names always give equal hashes.
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name ?? "")
				{
					h = (h ^ c) * 16777619;
				}
				return (int)h;
			}
		}

		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(name, out v) && v; }
		public void SetInteger(string name, int value) { m_Ints[name] = value; }
		public int GetInteger(string name) { int v; return m_Ints.TryGetValue(name, out v) ? v : 0; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		/// <summary>
		/// Sets the value at once; Unity eases toward it over dampTime.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Floats[name] = value; }
		public float GetFloat(string name) { float v; return m_Floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetTrigger(string name) { m_Triggers.Add(name); }
		public void ResetTrigger(string name) { m_Triggers.Remove(name); }

		// True while a trigger is set and not yet reset (there is no state machine here to consume it).
		public bool IsTriggerSet(string name)
		{
			return m_Triggers.Contains(name);
		}

		float CurrentNormalizedTime
		{
			get { return m_StateStartNormalized + (Time.time - m_StateStartTime) * m_Speed / StateLength; }
		}

		public string CurrentStateName
		{
			get { return m_State; }
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = stateName ?? "";
			m_StateHash = StringToHash(m_State);
			StartState(normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
		{
			m_State = "";
			m_StateHash = stateNameHash;
			StartState(normalizedTime);
		}

		void StartState(float normalizedTime)
		{
			m_StateStartTime = Time.time;
			m_StateStartNormalized = float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime;
		}

		/// <summary>
		/// Switches state at once with no transition; transitionDuration is ignored.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration)
		{
			Play(stateName, -1, 0f);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			Play(stateName, layer, 0f);
		}

		/// <summary>
		/// layerIndex is ignored, length is always one second and loop always false.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_FullPath = m_StateHash;
			info.m_Name = m_StateHash;
			info.m_NormalizedTime = CurrentNormalizedTime;
			info.m_Length = StateLength;
			info.m_Speed = m_Speed;
			return info;
		}

		public void Rebind()
		{
			m_Floats.Clear();
			m_Ints.Clear();
			m_Bools.Clear();
			m_Triggers.Clear();
			m_State = "";
			m_StateHash = 0;
			StartState(0f);
		}

		/// <summary>
		/// Does nothing; Unity advances the animator by deltaTime.
		/// </summary>
		public void Update(float deltaTime)
		{
		}

		public void StartPlayback()
		{
		}

		public void StopPlayback()
		{
		}
	}
}
