/*
 * Draws the dinner slot's reels, where a tall figure symbol spans stacked cells. SetAllIcons reads
 * which of each reel's three rows hold id 0. It loads that reel with fullSprite (0) in one cell
 * and emptySprite (10) in the other cells the figure covers, and records the layout in
 * GirlPositions. IconAnimatedGlow uses GirlPositions to pick a glow sized to the figure, falling
 * back to a single-cell glow. The remaining methods find icon drawers by row through InvertIconNum
 * to toggle frames, read ids, reload sprites or push icons back.
 */
using UnityEngine;

/// <summary>
/// Represents a drawer for all dinner game
/// </summary>
public class DinnerGraphicsDrawer : GraphicsDrawerBase
{
    public GameObject DarkBG;
    /// <summary>
    /// Per reel, -1 means no figure; 0 to 4 name the layout chosen in SetAllIcons, where 2 means
    /// all three rows hold 0.
    /// </summary>
    public int[] GirlPositions = new int[5] {-1, -1, -1, -1, -1};

    public override void Start()
    {
        base.Start();
    }

    public override void SetAllIcons(int[,] allicons)
    {
        int emptySprite = 10;
        int fullSprite = 0;
        ResetGirlPositions();

        for (int i = 0; i < 5; i++)
        {
            // Cases by which rows hold 0: all three give 2; row 0 only gives 4; row 2 only gives
            // 0; rows 0 and 1 give 3; rows 1 and 2 give 1. Any other mix (no zeros, or rows 0 and
            // 2 only) loads the ids unchanged and leaves -1. Row 2 is always passed as top and row
            // 0 as bottom.
            if (allicons[i, 0] == 0 && allicons[i, 1] == 0 && allicons[i, 2] == 0)
            {
                ((DinnerReelDrawer)ReelDrawers[i]).LoadIconsExt(1, 2, 3, emptySprite, fullSprite, emptySprite);
                GirlPositions[i] = 2;
            }
            else if(allicons[i, 0] == 0 && allicons[i, 1] != 0 && allicons[i, 2] != 0)
            {
                ((DinnerReelDrawer)ReelDrawers[i]).LoadIconsExt(fullSprite, 2, 3, allicons[i, 2], allicons[i, 1], emptySprite);
                GirlPositions[i] = 4;
            }
            else if (allicons[i, 0] != 0 && allicons[i, 1] != 0 && allicons[i, 2] == 0)
            {
                ((DinnerReelDrawer)ReelDrawers[i]).LoadIconsExt(1, 2, fullSprite, emptySprite, allicons[i, 1], allicons[i, 0]);
                GirlPositions[i] = 0;
            }
            else if (allicons[i, 0] == 0 && allicons[i, 1] == 0 && allicons[i, 2] != 0)
            {
                ((DinnerReelDrawer)ReelDrawers[i]).LoadIconsExt(1, 2, 3, allicons[i, 2], emptySprite, fullSprite);
                GirlPositions[i] = 3;    
            }
            else if (allicons[i, 0] != 0 && allicons[i, 1] == 0 && allicons[i, 2] == 0)
            {
                ((DinnerReelDrawer)ReelDrawers[i]).LoadIconsExt(1, 2, 3, fullSprite, emptySprite, allicons[i, 0]);
                GirlPositions[i] = 1;
            }
            else
            {
                ((DinnerReelDrawer)ReelDrawers[i]).LoadIconsExt(1, 2, 3, allicons[i, 2], allicons[i, 1], allicons[i, 0]);       
            }
        }
        
    }

    /// <summary>
    /// Finds the drawer whose Number matches the row after InvertIconNum and calls its
    /// parameterless SetIcon.
    /// </summary>
    public void LoadEmptySprite(int reel, int iconnum)
    {
        foreach (var drawer in ReelDrawers[reel].IconDrawers)
        {
            if (drawer.Number == InvertIconNum(iconnum))
            {
                drawer.SetIcon();
            }
        }
    }

    public void HideAllFrames()
    {
        foreach (var reel in ReelDrawers)
        {
            foreach (var drawer in reel.IconDrawers)
            {
                // Child 0 of each icon is treated as its frame; this hides it on every icon of
                // every reel.
                drawer.gameObject.transform.GetChild(0).gameObject.active = false;
            }
        }
    }

    public void ShowFrame(int rail, int iconnum)
    {
        foreach (var drawer in ReelDrawers[rail].IconDrawers)
        {
            if (drawer.Number == InvertIconNum(iconnum))
            {
                drawer.gameObject.transform.GetChild(0).gameObject.active = true;
            }
        }
    }

    public void IconsFallBack()
    {
        foreach (var reel in ReelDrawers)
        {
            foreach (var iconDrawer in reel.IconDrawers)
            {
                var currIconDrawer = iconDrawer as DinnerIconDrawer;
                if (currIconDrawer != null)
                {
                    currIconDrawer.FallBack();
                }
            }
        }
    }

    public override int GetIconId(int rail, int iconnum)
    {
        var number = InvertIconNum(iconnum);
        foreach (var drawer in ReelDrawers[rail].IconDrawers)
        {
            if (drawer.Number == number)
            {
                return drawer.IconId;
            }
        }
        // Returns 0 when no drawer matches the row, the same value as the figure id.
        return 0;
    }

    public void ResetGirlPositions()
    {
        for (int i = 0; i < 5; i++)
        {
            GirlPositions[i] = -1;
        }
    }

    public override void IconAnimatedGlow(int rail, int iconnum)
    {
        Debug.LogError("RAIL: " + rail + " ICONNUM: " + iconnum);
        Debug.Log("IconID: " + GetIconId(rail, iconnum));

        var curGDrawer = ((DinnerGraphicsDrawer)GraphicsDrawerBase.Instance);
        // The figure-sized glow is used only when this reel has a figure and the cell holds 10 or
        // 0. For example, layout 2 glows drawer Number 2 with the 300x900 glow; layouts 0 and 1
        // use Number 1, and layouts 3 and 4 use Number 3.
        if (curGDrawer.GirlPositions[rail] != -1 && (GetIconId(rail, iconnum) == 10 || GetIconId(rail, iconnum) == 0))
        {
            switch (curGDrawer.GirlPositions[rail])
            {
                case 0:
                    foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
                    {
                        if (iconDrawer.Number == 1)
                        {
                            var glow = iconDrawer.GetComponent<WinGlow>();
                            if (glow != null)
                                glow.ShowGlowAnimated(glow.GlowAnimated300X300);
                        }
                    }
                    break;
                case 1:
                    foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
                    {
                        if (iconDrawer.Number == 1)
                        {
                            var glow = iconDrawer.GetComponent<WinGlow>();
                            if (glow != null)
                                glow.ShowGlowAnimated(glow.GlowAnimated300X600Up);
                        }
                    }
                    break;
                case 2:
                    foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
                    {
                        if (iconDrawer.Number == 2)
                        {
                            var glow = iconDrawer.GetComponent<WinGlow>();
                            if (glow != null)
                                glow.ShowGlowAnimated(glow.GlowAnimated300X900);
                        }
                    }
                    break;
                case 3:
                    foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
                    {
                        if (iconDrawer.Number == 3)
                        {
                            var glow = iconDrawer.GetComponent<WinGlow>();
                            if (glow != null)
                                glow.ShowGlowAnimated(glow.GlowAnimated300X600Down);
                        }
                    }
                    break;
                case 4:
                    foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
                    {
                        if (iconDrawer.Number == 3)
                        {
                            var glow = iconDrawer.GetComponent<WinGlow>();
                            if (glow != null)
                                glow.ShowGlowAnimated(glow.GlowAnimated300X300);
                        }
                    }
                    break;
            }
        }
        else
        {
            // Otherwise only the cell's own drawer gets the single-cell glow.
            foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
            {
                if (iconDrawer.Number == InvertIconNum(iconnum))
                {
                    var glow = iconDrawer.GetComponent<WinGlow>();
                    if (glow != null)
                        glow.ShowGlowAnimated(glow.GlowAnimated300X300);
                }
            }
        }
    }
}
