/*
 * Sets an icon's sprite from the shared icon sprite table by id and scales it to 0.85.
 */
using UnityEngine;
using System;

public class ZombieIconDrawer : IconDrawerBase
{
    /// <summary>
    /// Sets the icon.
    /// </summary>
    /// <param name="number">Number.</param>
    public override void SetIcon(int number)
    {
        
        // Any failure, such as an id outside IconSprites, is logged with the id instead of thrown;
        // IconId is already set by then.
        try
        {
            IconId = number;
            SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[number];
            // Only x and y are changed, so the current z scale is kept.
            transform.localScale = new Vector3(0.85f, 0.85f, transform.localScale.z);
        }
        catch (Exception)
        {
            DebugConsole.LogError(number);
        }
        
    }
}
