/*
 * Tracks how long the app is away so the bonus timer keeps counting while it is suspended. When
 * Unity reports that focus is regained, it subtracts the seconds since focus was lost from
 * UserData.BonusTimer and adds them to UserData.CurrentTimeStamp. It also subscribes to iOS native
 * foreground and background events, and re-pauses audio when sound is off in each focus, pause and
 * resume handler.
 */
using System;
using MATSDK;
using UnityEngine;

public class AppSuspensionHandler : MonoBehaviour {
    public bool AppPauseState = false;
    public int secondsPassedWhileSuspended;
    public DateTime suspended;
    public DateTime suspendedBefore;
    public DateTime suspendedAfter;

    // Use this for initialization
    private void Start () {
        IOSNativeAppEvents.OnApplicationDidBecomeActive += OnApplicationDidBecomeActive;
        IOSNativeAppEvents.OnApplicationDidEnterBackground += OnApplicationDidEnterBackground;
        // This seeds the reference time, so a focus gain before any focus loss measures from
        // startup.
        suspendedBefore = DateTime.Now;
    }

    void OnApplicationDidEnterBackground () {
        Debug.LogError("OnApplicationDidEnterBackground called");
        suspended = DateTime.Now;
    }

    private void OnApplicationDidBecomeActive () {
        Debug.LogError("OnApplicationDidBecomeActive called");
    }

    private void OnApplicationFocus (bool pauseStatus) {
        Debug.Log("OnApplicationDidBecomeActive application Focus " + pauseStatus);
        // Unity passes true when focus is gained, so false records the moment focus is lost and
        // the else branch measures the time away.
        if (!pauseStatus) {
            suspendedBefore = DateTime.Now;
        } else {
            MATBinding.MeasureSession();
            suspendedAfter = DateTime.Now;
            int timeElapsed;
            try {
                // Convert.ToInt32 rounds the seconds and throws OverflowException beyond int range
                // (about 68 years); that case counts as zero elapsed.
                timeElapsed = Convert.ToInt32((suspendedAfter - suspendedBefore).TotalSeconds);
            } catch (OverflowException) {
                timeElapsed = 0;
            }

            UserData.BonusTimer -= timeElapsed;
            UserData.CurrentTimeStamp += timeElapsed;
        }
        if (!UserData.SoundOn) {
            AudioListener.pause = true;
        }
    }

    void OnApplicationPause (bool state) {
        if (!UserData.SoundOn) {
            AudioListener.pause = true;
        }
    }

    private void OnDestroy () {
        // Unsubscribing from the static iOS events stops them from calling into a destroyed
        // component.
        IOSNativeAppEvents.OnApplicationDidBecomeActive -= OnApplicationDidBecomeActive;
        IOSNativeAppEvents.OnApplicationDidEnterBackground -= OnApplicationDidEnterBackground;
    }

    void OnApplicationResume (bool st) {
        if (!UserData.SoundOn) {
            AudioListener.pause = true;
        }
    }
}
