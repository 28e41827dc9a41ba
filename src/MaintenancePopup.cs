/*
 * Shows the time left until Timestamp, a Unix time in seconds, and refreshes it by timer.
 */
using System;
using TMPro;
using UnityEngine;

public class MaintenancePopup : PopupBase
{
    public int Timestamp
    {
        get;
		set;
    }
    public TextMeshProUGUI TimeLeft;
    public Timer currentTimer;

    public override void Start()
    {
        base.Start();
        UpdateTime();
    }
    public void UpdateTime()
    {
        // Each call creates a timer that invokes UpdateTime again, so the display keeps
        // re-rendering.
        currentTimer = Timer.CreateTimer("Timer");
        currentTimer.AddAction(UpdateTime, 1);
        currentTimer.StartTimer();
        // This is the current Unix time in seconds. For example, a Timestamp 3725 seconds ahead
        // gives 01:02:05, and TotalHours lets the hour field exceed 24.
        var CurrentTimestamp = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        var seconds = Timestamp - CurrentTimestamp;
        TimeSpan t = TimeSpan.FromSeconds(seconds);
        if (seconds > 0)
        {
            TimeLeft.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds);
        }
        else
        {
            TimeLeft.text = "a few mintes...";
        }
    }

    public void Retry()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }
}
