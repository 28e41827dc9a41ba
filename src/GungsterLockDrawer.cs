/*
 * Drives the Animator flags of a reel lock overlay. Play starts a timer that Update advances each
 * frame; once it reaches GraphicsDrawerBase.TimeAnimated, Update calls End.
 */
using UnityEngine;

public class GungsterLockDrawer : MonoBehaviour
{
    public Animator Animator;

    public bool IsAnimating;
    private float _animationTimer;

    private void Start()
    {
    }

    private void Update()
    {
        if (IsAnimating)
        {
            if (_animationTimer >= GraphicsDrawerBase.TimeAnimated)
                End();
            else
                _animationTimer += Time.deltaTime;
        }
    }

    public void Play()
    {
        Animator.SetBool("Play", true);
        Animator.SetBool("Timer", false);
        Animator.SetBool("Stop", false);
        IsAnimating = true;
        _animationTimer = 0;
    }

    /// <summary>
    /// Sets the Timer flag and leaves Stop untouched, unlike End, which sets Stop.
    /// </summary>
    public void Stop()
    {
        Animator.SetBool("Play", false);
        Animator.SetBool("Timer", true);
        IsAnimating = false;
    }

    public void End()
    {
        Animator.SetBool("Play", false);
        Animator.SetBool("Stop", true);
        IsAnimating = false;
    }


}
