/*
 * Asks the screenshot camera to capture and holds the queue until
 * ScreenshotCamera.Instance.IsActive goes false, logging start and finish.
 */
using System.Collections;
using UnityEngine;

public class ScreenshotEvent : GameEvent {
    
    public override void StartEvent() {
        Debug.Log("Screenshot start");
        OnStart();
        ScreenshotCamera.Instance.TakeScreenshot();
    }

    public override IEnumerable NextFrame() {
        while (ScreenshotCamera.Instance.IsActive) {
            yield return null;
        }
        OnFinish();
        Debug.Log("Screenshot finish");
    }
}
