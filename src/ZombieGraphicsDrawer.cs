/*
 * Adds free-spin background sprites and an overlay renderer.
 */
using UnityEngine;

public class ZombieGraphicsDrawer : GraphicsDrawerBase
{
    #region Backgrounds

    public Sprite[] FreeSpinsDown;
    public SpriteRenderer FreeSpinsDownoverlay;

    #endregion
}
