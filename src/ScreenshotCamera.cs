/*
 * Captures the whole screen into a centre-pivoted sprite stored in Utility.LastScreenshot.
 * IsActive stays true from the request until capture finishes, and then End is invoked.
 */
using UnityEngine;
using System;
using System.Collections;
using Assets.Src.Core;

public class ScreenshotCamera : MonoBehaviour {
    public static ScreenshotCamera Instance;

    Rect _captureRect;

    public Action End;
    public bool IsActive;

    public void Start () {
	    Instance = this;
    }

    public void TakeScreenshot()
    {
        IsActive = true;
        if (Utility.LastScreenshot != null)
        {
            Destroy(Utility.LastScreenshot.texture);
            Destroy(Utility.LastScreenshot);
        }
        Utility.LastScreenshot = null;

        StartCoroutine(Screenshot());
    }

    void OnPostRender()
    {
    }

    IEnumerator Screenshot()
    {
        // Reading waits until the end of the frame, so ReadPixels copies the fully rendered frame.
        yield return new WaitForEndOfFrame();

        Texture2D tex = new Texture2D( Screen.width, Screen.height, TextureFormat.ARGB32, false);
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        Utility.LastScreenshot = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));

        IsActive = false;

        if (End != null)
            End();
    }
}
