/*
 * Keeps one shared request queue running for the app's lifetime and brings the client back to a
 * usable state after a failed request. Start keeps this object across scene loads and runs the
 * queue's processing coroutine. NetworkErrorHandling is static and can be called from anywhere.
 * Outside the login scene it only loads that scene. On the login scene it drops queued requests,
 * asks GameCenterSlot to log in again, ends auto and free spins, re-enables every button and
 * reloads the scene.
 */
using System;
using SimpleJSON;
using UnityEngine;
using Random = UnityEngine.Random;

public class NetworkRequests : MonoBehaviour
{
    /// <summary>
    /// Static, so every caller adds to the same queue. Only this component's Start runs its
    /// processing loop.
    /// </summary>
    public static GameEventsQueue GlobalNetQueue = new GameEventsQueue();

    void Start()
    {
        // A coroutine stops with the object that owns it, so without this the queue would stop at
        // the first scene change.
        DontDestroyOnLoad(this.gameObject);
        StartCoroutine(GlobalNetQueue.ProcessQueue());
    }


    // Update is called once per frame
    void Update()
    {

    }


    public static void NetworkErrorHandling(bool connectionIssue = false, bool needsReload = false)
    {
        if (Application.loadedLevelName != UserData.LoginPageName)
        {
            Application.LoadLevel(UserData.LoginPageName);
            return;
        }
        connectionIssue = true;
        needsReload = true;
        if (!connectionIssue)
        {
            GameCenterSlot.RelogOnError("From error popup");
        }
        else
        {
            // Deactivates the event in progress and also empties the backlog, so neither the
            // current request nor any pending one is kept.
            GlobalNetQueue.CurrentEvent.IsActive = false;
            GlobalNetQueue.Events.Clear();
        }

        GameCenterSlot.RelogOnError("From error popup");

        // During a bonus game the spin flags and buttons are left untouched, and the login scene
        // is loaded instead.
        if (GameManager.CurrentGameState == GameState.BonusGame)
        {
            Debug.LogError("Happened in bonus game!");
            Application.LoadLevel(UserData.LoginPageName);
            return;
        }
        UserData.IsAutoSpin = false;
        UserData.FreeSpinsActive = false;
        UserData.SpinOverFlag = true;

        // Takes every active Button in the scene, whatever owns it, and makes it clickable with a
        // white tint.
        var myButtons = FindObjectsOfType(typeof(UnityEngine.UI.Button)) as UnityEngine.UI.Button[];
        foreach (var button in myButtons)
        {
            button.interactable = true;
            if (button.GetComponent<UnityEngine.UI.Image>() != null)
            {
                button.GetComponent<UnityEngine.UI.Image>().color = Color.white;
            }
        }
        if (!connectionIssue)
        {
            if (((Application.loadedLevelName == UserData.LoginPageName) ||
                 (Application.loadedLevelName == "PreloaderPage")))
            {
                Application.LoadLevel(UserData.LoginPageName);
            }
            else
            {
                Application.LoadLevel(Application.loadedLevel);
            }
        }
#pragma warning disable 162
        if (needsReload)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
#pragma warning restore 162
    }
}
