/*
 * Closes the panel: plays its TweenScale backwards, then invokes delayedDestroy after 0.5 s.
 */
using UnityEngine;

public class AchievementsGui : MonoBehaviour
{
    public void closeButtonClick()
    {
        GetComponent<TweenScale>().Play(false);
        Invoke("delayedDestroy", 0.5f);
    }
}
