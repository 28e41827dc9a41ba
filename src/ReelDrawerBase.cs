/*
 * Base reel component. It keeps the reel's icon drawers, its rotation flags, a queue of icon ids
 * to load and a StopReel event for subclasses to build on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReelDrawerBase : MonoBehaviour
{
    public ReelAnchorBase ReelAnchor;
    public IconDrawerBase[] IconDrawers;
    public int Number;
    public bool CanRotate;
    public bool IsRotating;
    public float Speed;
    public GameObject IntrigueObject;
    public GameObject IntrigueObjectScaled;

    public Queue<int> IconsToLoad = new Queue<int>();

    public event Action StopReel;

    public virtual void OnStopReel()
    {
        if (StopReel != null) StopReel();
    }

    protected virtual void Start()
    {
        CanRotate = false;
        IsRotating = false;
        // On iPhone the scaled intrigue object replaces the normal one.
        if (UserData.DeviceType == "iPhone")
        {
            IntrigueObject = IntrigueObjectScaled;
        }
    }

    protected virtual void Update()
    {
    }

    public virtual void StartRotate()
    {
        CanRotate = true;
        IsRotating = true;
    }

    public virtual void StopRotate()
    {
        // Only CanRotate is cleared, and IsRotating stays true here.
        CanRotate = false;
    }

    public virtual void LoadIcons(int top, int middle, int bottom)
    {
        // Six ids are queued in order: one random id, then top, middle and bottom, then two more
        // random ids. Random.Range(0, 9) yields 0 to 8.
        IconsToLoad.Enqueue(UnityEngine.Random.Range(0, 9));
        IconsToLoad.Enqueue(top);
        IconsToLoad.Enqueue(middle);
        IconsToLoad.Enqueue(bottom);
        IconsToLoad.Enqueue(UnityEngine.Random.Range(0, 9));
        IconsToLoad.Enqueue(UnityEngine.Random.Range(0, 9));
    }

    public void ClearStopReel()
    {
        // Replaces every subscriber with an empty handler, so OnStopReel still fires but does
        // nothing.
        StopReel = () => { };
    }

    public IconDrawerBase GetIconByNumber(int number)
    {
        // Returns null when no drawer has that Number.
        return IconDrawers.FirstOrDefault(icon => icon.Number == number);
    }
}
