/*
 * Changes only an icon's depth and keeps x and y: MoveForward sets local z to 70, and FallBack
 * sets it to 95.
 */
using UnityEngine;

/// <summary>
/// Represents a drawer for icons
/// </summary>
public class FaraohIconDrawer : IconDrawerBase
{
    public void MoveForward()
    {
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 70);
    }

    public void FallBack()
    {
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 95);
    }

}
