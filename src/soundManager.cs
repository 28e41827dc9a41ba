/*
 * Plays slot symbol sounds. Start loads clips named 0 to 12 from Resources and uses clip 0 as the
 * wild sound. Symbol and special sounds play on the first AudioSource and the wild sound plays on
 * the second, so the object needs two.
 */
using UnityEngine;

public class soundManager : MonoBehaviour
{
    public string stageName;
    private AudioClip wildAudioClip;
    private  AudioClip[] iconAudioClips;
    public string pathToIconSounds = string.Empty;

    private void loadIconSounds()
    {
        iconAudioClips = new AudioClip[13];
        wildAudioClip = new AudioClip();

        // A file missing from the folder leaves null in its slot, since Resources.Load returns
        // null for an unknown path.
        for (int i = 0; i <= 12; i++)
        {
            iconAudioClips[i] = Resources.Load<AudioClip>("SOUND/Levels/Farro/" + i);
        }

        wildAudioClip = iconAudioClips[0];
    }
    void Start()
    {
        loadIconSounds();
    }
    public void playSpecialIconSound()        //доска "Дополнительная"
    {
        GetComponents<AudioSource>()[0].clip = iconAudioClips[10];
        GetComponents<AudioSource>()[0].Play();
    }

    public void playWildSound()
    {
        GetComponents<AudioSource>()[1].clip = wildAudioClip;
        GetComponents<AudioSource>()[1].Play();
    }

    public void playSoundForIcon(int playsoundFor)
    {
        GetComponents<AudioSource>()[0].clip = iconAudioClips[playsoundFor];
        GetComponents<AudioSource>()[0].Play();
    }

}
