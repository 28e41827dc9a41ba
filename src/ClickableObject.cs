/*
 * Raises MouseClick with itself when the collider is clicked, unless IsClicked is set; Reset
 * clears that flag.
 */
using System;
using UnityEngine;


public class ClickableObject : MonoBehaviour
{

    public Action<ClickableObject> MouseClick;
    public int Number;

    public bool IsClicked;
    void OnMouseDown()
    {
        if (!IsClicked && MouseClick != null)
        {
            MouseClick.Invoke(this);
        }
    }


    public void Reset()
    {
        IsClicked = false;
    }
}
