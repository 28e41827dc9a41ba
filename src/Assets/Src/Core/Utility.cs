/*
 * Captures the whole screen into a new ARGB32 texture and wraps it in a centred sprite stored in
 * LastScreenshot. The previous sprite and its texture are destroyed first, so repeated captures
 * don't pile up.
 */
using UnityEngine;

namespace Assets.Src.Core {
    public static class Utility {
        public static Sprite LastScreenshot;

        public static void GetScreenshot() {
            if (LastScreenshot != null) {
                Object.Destroy(LastScreenshot.texture);
                Object.Destroy(LastScreenshot);
            }
            Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
            Rect rec = new Rect(0, 0, Screen.width, Screen.height);
            screenShot.ReadPixels(rec, 0, 0);
            screenShot.Apply();
            LastScreenshot = Sprite.Create(screenShot, rec, new Vector2(0.5f, 0.5f));
        }
    }
}
