/*
 * Drives an icon through Animator parameters instead of sprites. SetIcon writes the id to
 * "SetIcon" and ClearIcon writes -1. Play writes "PlayIcon" and clears "AnimTimer", and Stop
 * reverses both.
 */
using System;
using UnityEngine;

public class IconContainer : MonoBehaviour
{
    public const string PSetIcon = "SetIcon";
    public const string PPlayIcon = "PlayIcon";
    public const string PInterruptIcon = "InterruptIcon";
    public const string PAnimTimer = "AnimTimer";

    public Animator Animator;

    public virtual void Start()
    {
        Animator = gameObject.GetComponent<Animator>();
        // The integer Range excludes its upper bound, so the starting icon is between 0 and 8.
        var random = UnityEngine.Random.Range(0, 9);
        SetIcon(random);
    }

    public virtual void SetIcon(int iconId)
    {
        Animator.SetInteger(PSetIcon, iconId);
    }

    public virtual void ClearIcon()
    {
        Animator.SetInteger(PSetIcon, -1);
    }

    public virtual void Play(int iconId, float speed = 1)
    {
        Animator.SetBool(PAnimTimer, false);
        Animator.SetInteger(PPlayIcon, iconId);
    }

    public virtual void Stop()
    {
      Animator.SetBool(PAnimTimer, true);
      Animator.SetInteger(PPlayIcon, -1);
    }

}
