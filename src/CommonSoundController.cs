// Own app-wide sound player (static): popup, button, bet and coin sounds from Resources "SOUND/...", played on a hidden AudioSource kept across scenes; looped sounds are kept by key until stopped.
using System.Collections.Generic;
using UnityEngine;

public static class CommonSoundController
{
	private const string CoinsKey = "BigWinCoins";

	private static AudioSource _source;

	private static AudioClip[] _popupClips;

	private static readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

	private static readonly Dictionary<string, AudioSource> _loopedSounds = new Dictionary<string, AudioSource>();

	private static AudioSource Source
	{
		get
		{
			if (_source == null)
			{
				GameObject host = new GameObject("CommonSoundController");
				Object.DontDestroyOnLoad(host);
				_source = host.AddComponent<AudioSource>();
				_loopedSounds.Clear();
			}
			return _source;
		}
	}

	/// <summary>
	/// Plays one of the popup clips in "SOUND/PopUp", the folder popupMessage also plays from.
	/// </summary>
	public static void PlayPopup(int index)
	{
		if (_popupClips == null)
		{
			_popupClips = Resources.LoadAll<AudioClip>("SOUND/PopUp");
		}
		if (_popupClips != null && index >= 0 && index < _popupClips.Length)
		{
			CommonSoundController.Play(_popupClips[index]);
		}
	}

	public static void PlayDoubleButton()
	{
		CommonSoundController.Play(CommonSoundController.GetClip("SOUND/Common/DoubleButton"));
	}

	public static void PlayLevelUpPopup()
	{
		CommonSoundController.Play(CommonSoundController.GetClip("SOUND/Common/LevelUp"));
	}

	public static void PlayLineBetUp()
	{
		CommonSoundController.Play(CommonSoundController.GetClip("SOUND/Common/LineBetUp"));
	}

	public static void PlayLineBetDown()
	{
		CommonSoundController.Play(CommonSoundController.GetClip("SOUND/Common/LineBetDown"));
	}

	/// <summary>
	/// Loops the coin sound of a big win until StopBigWinCoins or StopCoins.
	/// </summary>
	public static void PlayBigwinCoins()
	{
		CommonSoundController.PlaySoundLooped(CommonSoundController.GetClip("SOUND/Common/BigWinCoins"), CoinsKey);
	}

	public static void StopBigWinCoins()
	{
		CommonSoundController.StopSoundLooped(CoinsKey);
	}

	public static void StopCoins()
	{
		CommonSoundController.StopSoundLooped(CoinsKey);
	}

	/// <summary>
	/// Loops the clip on an AudioSource of its own under the key; the same key replaces the sound
	/// that was looping under it.
	/// </summary>
	public static void PlaySoundLooped(AudioClip clip, string key)
	{
		CommonSoundController.StopSoundLooped(key);
		if (!UserData.SoundOn || clip == null)
		{
			return;
		}
		AudioSource looped = Source.gameObject.AddComponent<AudioSource>();
		looped.clip = clip;
		looped.loop = true;
		looped.Play();
		_loopedSounds[key] = looped;
	}

	public static void StopSoundLooped(string key)
	{
		AudioSource looped;
		if (_loopedSounds.TryGetValue(key, out looped))
		{
			_loopedSounds.Remove(key);
			if (looped != null)
			{
				looped.Stop();
				Object.Destroy(looped);
			}
		}
	}

	private static void Play(AudioClip clip)
	{
		if (UserData.SoundOn && clip != null)
		{
			Source.PlayOneShot(clip);
		}
	}

	private static AudioClip GetClip(string path)
	{
		AudioClip clip;
		if (!_clips.TryGetValue(path, out clip) || clip == null)
		{
			clip = Resources.Load<AudioClip>(path);
			_clips[path] = clip;
		}
		return clip;
	}
}
