/*
 * Plays per-icon sounds for the Miami slot, logging instead of throwing when an icon sound cannot
 * be played.
 */
using UnityEngine;

public class MiamiSlotSoundManager : SlotSoundManager
{
    public MiamiSlotSoundManager()
    {

    }

    public override void Start()
    {
        base.Start();
    }

    

    // Update is called once per frame
    void Update()
    {

    }


    public override void PlayIcon(int iconNumber, float volume = 1f)
    {
        // Any exception, such as an iconNumber outside Icons, is logged with the number and
        // swallowed.
        try
        {
            AudioSource.PlayOneShot(this.Icons[iconNumber], volume);
        }
        catch (System.Exception)
        {
            DebugConsole.LogError("Error sound with iconNumber#" + iconNumber);
        }
    }

}
