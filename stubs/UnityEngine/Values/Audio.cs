// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: playback state against simulated time; no sound is made.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		int m_Samples = 44100;
		int m_Frequency = 44100;
		int m_Channels = 1;

		// A blank clip lasts one second.
		public AudioClip()
		{
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Samples = Math.Max(0, lengthSamples);
			clip.m_Channels = channels;
			clip.m_Frequency = Math.Max(1, frequency);
			return clip;
		}

		public float length { get { return (float)m_Samples / m_Frequency; } }
		public int samples { get { return m_Samples; } }
		public int frequency { get { return m_Frequency; } }
		public int channels { get { return m_Channels; } }
		public bool loadInBackground { get { return false; } }
	}

	public class AudioListener : Behaviour
	{
		static float s_Volume = 1f;

		public AudioListener()
		{
		}

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = Mathf.Clamp01(value); }
		}

		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		bool m_Playing;
		bool m_Paused;
		// Simulated time at which the clip's position was m_StartPosition (may lie in the future for PlayDelayed).
		float m_StartTime;
		float m_StartPosition;
		float m_PausedPosition;
		float m_OneShotEnd = float.NegativeInfinity;
		float m_Volume = 1f;
		float m_Pitch = 1f;

		public AudioSource()
		{
			playOnAwake = true;
		}

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = value; }
		}

		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public int priority { get; set; }
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }

		float ClipLength
		{
			get { return m_Clip != null ? m_Clip.length : 0f; }
		}

		float Position
		{
			get
			{
				if (!m_Playing)
				{
					return 0f;
				}
				if (m_Paused)
				{
					return m_PausedPosition;
				}
				float elapsed = Time.time - m_StartTime;
				if (elapsed < 0f)
				{
					return m_StartPosition;
				}
				return m_StartPosition + elapsed * Math.Abs(m_Pitch);
			}
		}

		bool ClipPlaying
		{
			get
			{
				if (!m_Playing)
				{
					return false;
				}
				if (m_Paused)
				{
					return false;
				}
				if (loop && ClipLength > 0f)
				{
					return true;
				}
				return Position < ClipLength;
			}
		}

		public bool isPlaying
		{
			get { return ClipPlaying || Time.time < m_OneShotEnd; }
		}

		public float time
		{
			get
			{
				float len = ClipLength;
				float p = Position;
				if (len <= 0f)
				{
					return 0f;
				}
				if (loop)
				{
					return p % len;
				}
				return Math.Min(p, len);
			}
			set
			{
				m_StartPosition = Math.Max(0f, value);
				m_PausedPosition = m_StartPosition;
				m_StartTime = Time.time;
			}
		}

		public void Play()
		{
			Start(0f);
		}

		public void Play(ulong delay)
		{
			Start(delay / 44100f);
		}

		public void PlayDelayed(float delay)
		{
			Start(Math.Max(0f, delay));
		}

		void Start(float delay)
		{
			m_Playing = true;
			m_Paused = false;
			m_StartPosition = 0f;
			m_StartTime = Time.time + delay;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				return;
			}
			// volumeScale is ignored; nothing is heard, so the call only extends isPlaying to the
			// clip's end.
			m_OneShotEnd = Math.Max(m_OneShotEnd, Time.time + clip.length);
		}

		/// <summary>
		/// Does nothing here; Unity creates a temporary object with an audio source that plays the
		/// clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_OneShotEnd = float.NegativeInfinity;
		}

		public void Pause()
		{
			if (m_Playing && !m_Paused)
			{
				m_PausedPosition = Position;
				m_Paused = true;
			}
		}

		public void UnPause()
		{
			if (m_Playing && m_Paused)
			{
				m_Paused = false;
				m_StartPosition = m_PausedPosition;
				m_StartTime = Time.time;
			}
		}
	}
}
