// Own per-slot sound player: sits beside the slot's AudioSource and, through the static Instance, plays the symbol, win-overlay, respin and intrigue sounds and the background music of a spin.
using System.Collections;
using UnityEngine;

public class SlotSoundManager : MonoBehaviour
{
	public static SlotSoundManager Instance;

	public AudioSource AudioSource;
	public AudioSource MusicSource;
	public AudioSource IntrigueSource;

	public AudioClip[] Icons;
	public AudioClip BackgroundMusic;
	public AudioClip Intrigue;
	public AudioClip BigWin;
	public AudioClip BonusGame;
	public AudioClip FiveInARow;
	public AudioClip FreeSpins;
	public AudioClip Respin;

	private IEnumerator _musicFade;

	public virtual void Start()
	{
		Instance = this;
		if (AudioSource == null)
		{
			AudioSource = GetComponent<AudioSource>();
		}
		if (MusicSource == null)
		{
			MusicSource = gameObject.AddComponent<AudioSource>();
		}
		if (IntrigueSource == null)
		{
			IntrigueSource = gameObject.AddComponent<AudioSource>();
		}
	}

	public virtual void PlayIcon(int iconNumber, float volume = 1f)
	{
		if (Icons != null && iconNumber >= 0 && iconNumber < Icons.Length)
		{
			PlaySound(Icons[iconNumber], volume);
		}
	}

	public void PlayBigWin(float volume)
	{
		PlaySound(BigWin, volume);
	}

	public void PlayBonusGame(float volume)
	{
		PlaySound(BonusGame, volume);
	}

	public void PlayFiveInARow(float volume)
	{
		PlaySound(FiveInARow, volume);
	}

	public void PlayFreeSpins(float volume)
	{
		PlaySound(FreeSpins, volume);
	}

	public void PlayRespinSound(float volume)
	{
		PlaySound(Respin, volume);
	}

	/// <summary>
	/// Loops the intrigue sound while the last reels spin; StopIntrigue ends it.
	/// </summary>
	public void PlayIntrigue(float volume = 1f)
	{
		if (!UserData.SoundOn || Intrigue == null || IntrigueSource == null)
		{
			return;
		}
		IntrigueSource.clip = Intrigue;
		IntrigueSource.loop = true;
		IntrigueSource.volume = volume;
		IntrigueSource.Play();
	}

	public void StopIntrigue()
	{
		if (IntrigueSource != null)
		{
			IntrigueSource.Stop();
		}
	}

	/// <summary>
	/// Starts the looped music of a spin at full volume, or brings it back to full volume when a
	/// fade is still running.
	/// </summary>
	public void PlayBackgroundMusic()
	{
		if (MusicSource == null)
		{
			return;
		}
		if (_musicFade != null)
		{
			StopCoroutine(_musicFade);
			_musicFade = null;
		}
		MusicSource.volume = 1f;
		if (!UserData.MusicOn || BackgroundMusic == null)
		{
			return;
		}
		if (!MusicSource.isPlaying)
		{
			MusicSource.clip = BackgroundMusic;
			MusicSource.loop = true;
			MusicSource.Play();
		}
	}

	/// <summary>
	/// Fades the music out over the given seconds and then stops it.
	/// </summary>
	public void FadeBackgroundMusic(float time)
	{
		if (MusicSource == null)
		{
			return;
		}
		if (_musicFade != null)
		{
			StopCoroutine(_musicFade);
		}
		_musicFade = FadeMusic(time);
		StartCoroutine(_musicFade);
	}

	private IEnumerator FadeMusic(float time)
	{
		float startVolume = MusicSource.volume;
		float timer = 0f;
		while (timer < time)
		{
			timer += Time.deltaTime;
			MusicSource.volume = Mathf.Lerp(startVolume, 0f, timer / time);
			yield return null;
		}
		MusicSource.Stop();
		MusicSource.volume = 1f;
		_musicFade = null;
	}

	protected void PlaySound(AudioClip clip, float volume)
	{
		if (UserData.SoundOn && clip != null && AudioSource != null)
		{
			AudioSource.PlayOneShot(clip, volume);
		}
	}
}

// BonusGameOverlay.cs and FiveInARowOverlay.cs import this namespace; it holds no types.
namespace Classes
{
}
