using UnityEngine;

/// <summary>
/// Determines the platform that the game is run on from
/// the viewport aspect ratio.
/// </summary>
public static class PlatformHelper
{
  /// <summary>
  /// Determines whether the game is played on smartphone or on other device.
  /// </summary>
  /// <returns>True if the platform is smartphone</returns>
  public static bool Phone()
  {
    Camera cam = Object.FindObjectOfType<Camera>();

    //Find the opposite corners of the viewport in world space.
    Vector3 L_Tcorner = cam.ViewportToWorldPoint(Vector3.zero);
    Vector3 R_Bcorner = cam.ViewportToWorldPoint(Vector3.one);

    //Get aspect ratio of viewport.
    float width = R_Bcorner.x - L_Tcorner.x;
    float height = R_Bcorner.y - L_Tcorner.y;

    //5:3 or wider counts as a phone.
    if ((width / height) >= 5f / 3f)
    {
      return true;
    }

    return false;
  }
}
