/*
 * Adds to the base drawer a dark background reference and helpers that find an icon by row through
 * InvertIconNum. Icons with id 10 play animation 16, and all others play animation 0. A single
 * icon can be brought forward to depth 70, while IconsFallBack returns every FaraohIconDrawer to
 * depth 95.
 */
using UnityEngine;

/// <summary>
/// Represents a drawer for all faraoh game
/// </summary>
public class FaraohGraphicsDrawer : GraphicsDrawerBase {

    public GameObject DarkBG; 

    public void replaceGhostIcons()
    {
        
    }

	public void IconsFallBack()
    {
        foreach (var reel in ReelDrawers)
        {
            foreach (var iconDrawer in reel.IconDrawers)
            {
                var currIconDrawer = iconDrawer as FaraohIconDrawer;
                if (currIconDrawer != null)
                {
                    currIconDrawer.FallBack();
                }
            }
        }
    }

    public override void AnimateIcon(int rail, int iconnum)
    {
        foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
        {
            if (iconDrawer.Number == InvertIconNum(iconnum))
            {
                // Id 10 uses animation index 16; every other id uses 0.
                if (iconDrawer.IconId == 10)
                {
                    iconDrawer.Animate(16);
                }
                else
                {
                    iconDrawer.Animate(0);
                }
            }
        }
    }

    public void IconBringForward(int reel, int iconnum)
    {
        foreach (var iconDrawer in ReelDrawers[reel].IconDrawers)
        {
            if (iconDrawer.Number == InvertIconNum(iconnum))
            {
                // Only z changes, to 70, the same depth as FaraohIconDrawer.MoveForward;
                // IconsFallBack's 95 puts it back.
                iconDrawer.transform.localPosition = new Vector3(iconDrawer.transform.localPosition.x, iconDrawer.transform.localPosition.y, 70);
            }
        }
    }
}
