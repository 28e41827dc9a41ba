/*
 * Exposes a static rate-us popup call that has no effect when called.
 */
using UnityEngine;

public static class IOSSlot
{
    public static void RateUsPopup()
    {
    }
}
