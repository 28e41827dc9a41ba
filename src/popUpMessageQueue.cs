/*
 * Buffers popup message keys in a static queue. While on the slot screen with no popup shown, it
 * takes one key every 0.1 s and dispatches it. The queue only exists once the first instance's
 * Start has run, so showMessage must not be called before that.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class popUpMessageQueue : MonoBehaviour
{
    public static GameObject popupWindowInstance;

    private static Queue messageQueue;
    private static bool initonce = false;

    public bool isShown = false;
    AudioClip[] popupAudioClips;

    void Start()
    {
        // The static flag stops later instances from replacing the shared queue and losing pending
        // messages.
        if (!initonce)
        {
            messageQueue = new Queue();
            initonce = true;
        }

        loadPopupSounds();

        InvokeRepeating("messageChecker", 0.1f, 0.1f);

    }

    void loadPopupSounds()
    {
        popupAudioClips = Resources.LoadAll<AudioClip>("SOUND/PopUp");
    }

    public static void showMessage(string msg)
    {
        messageQueue.Enqueue(msg);
    }

    /// <summary>
    /// Handles at most one message per tick, so a burst of three takes at least 0.3 s to clear.
    /// </summary>
    void messageChecker()
    {
        if (null == messageQueue) return;

        if ((messageQueue.Count != 0 && !isShown) && UserData.OnSlotScreen)
        {

            DebugConsole.Log("MESSAGE REMOVED FROM QUEUE!");
            CheckMessageType((string)messageQueue.Dequeue());
        }
    }

    void CheckMessageType(string msg)
    {
        // Only "test" logs; the other listed keys are taken without action, and any other key logs
        // as unknown.
        switch (msg)
        {
            case "test":
                DebugConsole.Log("Showing test message!");
                break;
            case "FacebookConnect":
                break;
            case "FreeSpinsOver":
                break;
            case "LevelUp":
                break;
            case "BonusGameEnd":
                break;
            case "Paytable":
                break;

            default:
                DebugConsole.Log("Unknown message");
                break;
        }
    }
}
