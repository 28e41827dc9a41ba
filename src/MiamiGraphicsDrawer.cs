/*
 * Shows win glows and intrigue dimming on the slot's reels. On a locked reel, the glow goes to its
 * wild or gungster lock overlay, chosen by which ids the reel's RailIndexes contain. On other
 * reels it goes to the icon drawer whose Number equals InvertIconNum of the requested row. A
 * gungster is drawn three cells tall, so a hit on a -2 filler cell is redirected to the drawer
 * that holds id 13. Start also stores the instance in MiamiInstance and hides the achievements
 * panel.
 */
using System;
using System.Linq;
using UnityEngine;

public class MiamiGraphicsDrawer : GraphicsDrawerBase
{
    public static MiamiGraphicsDrawer MiamiInstance;
    public Sprite[] Gungster;

    public Sprite GlowStaticBig;
    public Sprite[] GlowAnimationBig;

    public override void Start()
    {
        base.Start();
        MiamiInstance = this;
        SlotGui.Instance.GUI_Achievements.gameObject.SetActive(false);
    }

    public override void IconAnimatedGlow(int rail, int iconnum)
    {
        var reel = ReelDrawers[rail] as MiamiReelDrawer;

        // Both overlays glow when the reel's indexes contain both 0 and 13.
        if(reel.IsReelLocked)
        {
            if (reel.RailIndexes.Contains(0))
                reel.WildLock.gameObject.GetComponent<MiamiWinGlow>()
                    .ShowGlowAnimated(TimeAnimated);

            if (reel.RailIndexes.Contains(13))
                reel.GungsterLock.gameObject.GetComponent<MiamiWinGlow>()
                    .ShowGlowAnimated(TimeAnimated);
        }
        else
        {
            foreach (var icon in ReelDrawers[rail].IconDrawers)
            {
                if (icon.Number == InvertIconNum(iconnum))
                {
                    // In the animated case the id 13 cell is redirected too, and every id 13
                    // drawer on the reel glows.
                    if (icon.IconId == 13 || icon.IconId == -2)
                    {
                        foreach (var gungster in ReelDrawers[rail].IconDrawers)
                        {
                            if (gungster.IconId == 13)
                            {
                                gungster.GetComponent<MiamiWinGlow>().ShowGlowAnimated(TimeAnimated);
                            }
                        }
                    }
                    else
                    {
                        if (icon.GetComponent<MiamiWinGlow>() != null)
                            icon.GetComponent<MiamiWinGlow>().ShowGlowAnimated(TimeAnimated);
                    }
                }
            }
        }
        
    }

    public override void IconStaticGlow(int rail, int iconnum)
    {
        var reel = ReelDrawers[rail] as MiamiReelDrawer;

        if (reel.IsReelLocked)
        {
            if (reel.RailIndexes.Contains(0))
                reel.WildLock.gameObject.GetComponent<MiamiWinGlow>()
                    .ShowGlowStatic(TimeAnimated);

            if (reel.RailIndexes.Contains(13))
                reel.GungsterLock.gameObject.GetComponent<MiamiWinGlow>()
                    .ShowGlowStatic(TimeAnimated);
        }
        else
        {
            foreach (var icon in ReelDrawers[rail].IconDrawers)
            {
                if (icon.Number == InvertIconNum(iconnum))
                {
                    // Unlike the animated version, only a -2 filler cell is redirected here. The
                    // first id 13 drawer found glows and the outer loop ends. An id 13 cell
                    // instead glows by itself through the else branch.
                    if (icon.IconId == -2)
                    {
                        foreach (var gungster in ReelDrawers[rail].IconDrawers)
                        {
                            if (gungster.IconId == 13)
                            {
                                gungster.GetComponent<MiamiWinGlow>().ShowGlowStatic(TimeAnimated);
                                break;
                            }
                        }
                        break;
                    }
                    else
                    {
                        // Drawers without a MiamiWinGlow component are skipped.
                        if (icon.GetComponent<MiamiWinGlow>() != null)
                            icon.GetComponent<MiamiWinGlow>().ShowGlowStatic(TimeAnimated);
                    }
                }
            }
        }
    }

    public override void IntrigueShow(int railnum)
    {
        // If the reel has no intrigue object assigned, an error is logged instead of an exception
        // being thrown.
        if (ReelDrawers[railnum].IntrigueObject != null)
        {
            ReelDrawers[railnum].IntrigueObject.SetActive(true);
            var reel = ReelDrawers[railnum] as MiamiReelDrawer;
        }
        else
        {
            DebugConsole.LogError("Intrigue on reel#" + railnum + "  missed!");
        }
    }

    public override void IntrigueHide(int railnum)
    {
        if (ReelDrawers[railnum].IntrigueObject != null)
        {
            ReelDrawers[railnum].IntrigueObject.SetActive(false);
            var reel = ReelDrawers[railnum] as MiamiReelDrawer;
        }
        else
        {
            DebugConsole.LogError("Intrigue on reel#" + railnum + "  missed!");
        }
    }

    public override void ShowIntrigueMarkerNew(int rail)
    {
        var reel = ReelDrawers[rail] as MiamiReelDrawer;
        // On an unlocked reel, every icon except ids 11 and 12 is dimmed to 30 percent brightness,
        // and those two are set back to full white. Locked reels and reels that are not
        // MiamiReelDrawer are left unchanged.
        if (reel != null && !reel.IsReelLocked)
        {
            foreach (var icon in ReelDrawers[rail].IconDrawers)
            {
                if (icon.IconId != 11 && icon.IconId != 12)
                {
                    icon.SetColor(new Color(0.3f, 0.3f, 0.3f));
                }
                else
                {
                    icon.SetColor(new Color(1, 1, 1));
                }
            }
        }
    }

    public override void HideIntrigueMarker()
    {
        // Full color is restored only on unlocked reels, but ClearStopReel runs on every reel,
        // locked or not.
        foreach (var rail in ReelDrawers)
        {
            var reel = rail as MiamiReelDrawer;
            if (reel != null && !reel.IsReelLocked)
            {
                foreach (var icon in rail.IconDrawers)
                {
                    icon.SetColor(new Color(1, 1, 1));
                }
            }

            rail.ClearStopReel();
        }
    }
}
