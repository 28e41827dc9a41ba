// Stand-in for UnityEngine.ParticleSystem (with its main/emission modules) and the legacy ParticleEmitter: play state only, no particles.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_Playing;
		bool m_Paused;
		float m_StartTime;
		float m_PausedElapsed;
		float m_Simulated;

		public ParticleSystem()
		{
			duration = 5f;
			loop = true;
			playOnAwake = true;
			startSize = 1f;
			startLifetime = 5f;
			startSpeed = 5f;
			startColor = Color.white;
			emissionRate = 10f;
			maxParticles = 1000;
			playbackSpeed = 1f;
			m_EmissionEnabled = true;
		}

		internal bool m_EmissionEnabled;

		public float duration { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		public float startSize { get; set; }
		public float startLifetime { get; set; }
		public float startSpeed { get; set; }
		public float startDelay { get; set; }
		public float startRotation { get; set; }
		public Color startColor { get; set; }
		public float emissionRate { get; set; }
		public int maxParticles { get; set; }
		public float playbackSpeed { get; set; }
		public float gravityModifier { get; set; }

		public bool enableEmission
		{
			get { return m_EmissionEnabled; }
			set { m_EmissionEnabled = value; }
		}

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		float Elapsed
		{
			get
			{
				if (m_Paused)
				{
					return m_PausedElapsed;
				}
				return m_Simulated + (Time.time - m_StartTime) * playbackSpeed;
			}
		}

		public bool isPlaying
		{
			get { return m_Playing && !m_Paused && (loop || Elapsed < startDelay + duration + startLifetime); }
		}

		public bool isEmitting
		{
			get { return m_Playing && !m_Paused && m_EmissionEnabled && (loop || Elapsed < startDelay + duration); }
		}

		public bool isPaused
		{
			get { return m_Paused; }
		}

		public bool isStopped
		{
			get { return !isPlaying && !m_Paused; }
		}

		public float time
		{
			get
			{
				if (!m_Playing && !m_Paused)
				{
					return 0f;
				}
				float t = Math.Max(0f, Elapsed - startDelay);
				return loop && duration > 0f ? t % duration : Math.Min(t, duration);
			}
		}

		public int particleCount
		{
			// Derived from time, not from live particles as in Unity. It is emissionRate times the
			// seconds past startDelay, capped by startLifetime and maxParticles. With the
			// defaults, 2 s in gives 20 and anything past 5 s gives 50.
			get { return isEmitting ? Math.Min(maxParticles, (int)(emissionRate * Math.Min(startLifetime, Math.Max(0f, Elapsed - startDelay)))) : 0; }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			if (m_Paused)
			{
				m_Paused = false;
				m_Simulated = m_PausedElapsed;
				m_StartTime = Time.time;
			}
			else if (!isPlaying)
			{
				m_Simulated = 0f;
				m_StartTime = Time.time;
			}
			m_Playing = true;
			ForChildren(withChildren, p => p.Play(false));
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			m_Playing = false;
			m_Paused = false;
			ForChildren(withChildren, p => p.Stop(false));
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			if (m_Playing && !m_Paused)
			{
				m_PausedElapsed = Elapsed;
				m_Paused = true;
			}
			ForChildren(withChildren, p => p.Pause(false));
		}

		public void Clear()
		{
			Clear(true);
		}

		/// <summary>
		/// Empty, so no particles are removed, unlike Unity.
		/// </summary>
		public void Clear(bool withChildren)
		{
		}

		public void Simulate(float t)
		{
			Simulate(t, true, true);
		}

		public void Simulate(float t, bool withChildren)
		{
			Simulate(t, withChildren, true);
		}

		// Advances the system by t seconds and leaves it paused, as Unity does.
		public void Simulate(float t, bool withChildren, bool restart)
		{
			float start = restart ? 0f : (m_Playing || m_Paused ? Elapsed : 0f);
			m_Playing = true;
			m_Paused = true;
			m_PausedElapsed = start + t;
			ForChildren(withChildren, p => p.Simulate(t, false, restart));
		}

		/// <summary>
		/// Empty, unlike Unity, which emits count particles at once. particleCount does not change.
		/// </summary>
		public void Emit(int count)
		{
		}

		public bool IsAlive()
		{
			return isPlaying;
		}

		void ForChildren(bool withChildren, Action<ParticleSystem> action)
		{
			if (!withChildren || gameObject == null)
			{
				return;
			}
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
			{
				if (p != this)
				{
					action(p);
				}
			}
		}

		public struct MainModule
		{
			ParticleSystem m_System;

			internal MainModule(ParticleSystem system)
			{
				m_System = system;
			}

			public float duration { get { return m_System.duration; } set { m_System.duration = value; } }
			public bool loop { get { return m_System.loop; } set { m_System.loop = value; } }
			public bool playOnAwake { get { return m_System.playOnAwake; } set { m_System.playOnAwake = value; } }
			/// <summary>
			/// Setters keep only the curve's constant, so new MinMaxCurve(1, 3) is stored as 3.
			/// Unity keeps both ends.
			/// </summary>
			public MinMaxCurve startSize { get { return m_System.startSize; } set { m_System.startSize = value.constant; } }
			public MinMaxCurve startLifetime { get { return m_System.startLifetime; } set { m_System.startLifetime = value.constant; } }
			public MinMaxCurve startSpeed { get { return m_System.startSpeed; } set { m_System.startSpeed = value.constant; } }
			public MinMaxCurve startDelay { get { return m_System.startDelay; } set { m_System.startDelay = value.constant; } }
			public MinMaxGradient startColor { get { return m_System.startColor; } set { m_System.startColor = value.color; } }
			public int maxParticles { get { return m_System.maxParticles; } set { m_System.maxParticles = value; } }
			public float simulationSpeed { get { return m_System.playbackSpeed; } set { m_System.playbackSpeed = value; } }
		}

		public struct EmissionModule
		{
			ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return m_System.emissionRate; } set { m_System.emissionRate = value.constant; } }
		}

		public struct MinMaxCurve
		{
			public float constant;
			public float constantMin;
			public float constantMax;

			public MinMaxCurve(float constant)
			{
				this.constant = constant;
				constantMin = constant;
				constantMax = constant;
			}

			public MinMaxCurve(float min, float max)
			{
				constant = max;
				constantMin = min;
				constantMax = max;
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		public struct MinMaxGradient
		{
			public Color color;
			public Color colorMin;
			public Color colorMax;

			public MinMaxGradient(Color color)
			{
				this.color = color;
				colorMin = color;
				colorMax = color;
			}

			public static implicit operator MinMaxGradient(Color color)
			{
				return new MinMaxGradient(color);
			}
		}
	}

	public class ParticleEmitter : Component
	{
		public ParticleEmitter()
		{
			enabled = true;
		}

		public bool enabled { get; set; }
		public bool emit { get; set; }
		public float minSize { get; set; }
		public float maxSize { get; set; }
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
		/// <summary>
		/// Reports maxEmission, truncated, while emit and enabled are both true. Unity's
		/// ParticleEmitter gives the live particle count instead.
		/// </summary>
		public int particleCount { get { return emit && enabled ? (int)maxEmission : 0; } }

		public void Emit()
		{
		}

		public void Emit(int count)
		{
		}

		public void ClearParticles()
		{
		}
	}
}
