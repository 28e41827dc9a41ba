/*
 * Graphics drawer holding the normal and bonus frame sprites that ValentineIconDrawer uses.
 */
using UnityEngine;

public class ValentineGraphicsDrawer : GraphicsDrawerBase
{
    public Sprite NormalFrame;
    public Sprite BonusFrame;
}
