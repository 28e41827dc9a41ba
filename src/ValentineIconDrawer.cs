/*
 * Icon drawer that shows an icon's sprite at 0.8 scale and picks a frame sprite and frame scale by
 * icon id.
 */
using System;
using UnityEngine;

public class ValentineIconDrawer : IconDrawerBase
{
    public SpriteRenderer IconFrame;

    public override void SetIcon(int number)
    {
        try
        {
            IconId = number;
            SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[number];
            transform.localScale = new Vector3(0.8f, 0.8f, transform.localScale.z);
            var gd = (ValentineGraphicsDrawer)GraphicsDrawerBase.Instance;
            // Ids 0 and 11 to 14 get BonusFrame at 1.22 by 1.25, and every other id gets
            // NormalFrame at 1.28 by 1.32.
            switch (number)
            {
                case 0:
                case 11:
                case 12:
                case 13:
                case 14:
                    IconFrame.sprite = gd.BonusFrame;
                    IconFrame.gameObject.transform.localScale = new Vector3(1.22f, 1.25f, 1f);
                    break;
                default:
                    IconFrame.sprite = gd.NormalFrame;
                    IconFrame.gameObject.transform.localScale = new Vector3(1.28f, 1.32f, 1f);
                    break;
            }
        }
        catch (Exception)
        {
            // Failures are logged with the id and swallowed, so the icon may be left partly
            // updated.
            DebugConsole.LogError(number);
        }
    }
}
