/*
 * Graphics drawer holding free-spins sprites and an overlay renderer.
 */
using UnityEngine;

public class PatrickGraphicsDrawer : GraphicsDrawerBase
{
    public Sprite[] FreeSpinsDown;
    public SpriteRenderer FreeSpinsDownoverlay;
}
