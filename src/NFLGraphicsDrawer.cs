/*
 * Routes win glows on NFL reels, where a wild icon 0 spans several cells and its neighbours are
 * cleared. For a requested cell it finds the icon drawer whose Number matches
 * InvertIconNum(iconnum). If that cell was cleared (IconId -1), the glow goes to the reel's wild,
 * sized by the wild's Number; otherwise the cell itself glows. IconAnimatedGlow and IconStaticGlow
 * follow the same rules and differ only in the art they show. SmallFrame and LargeFrame are the
 * frame sprites NFLReelDrawer puts behind normal and wild icons.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class NFLGraphicsDrawer : GraphicsDrawerBase
{
    public Sprite SmallFrame;
    public Sprite LargeFrame;

    public NFLGraphicsDrawer()
    {
        
    }

    /// <summary>
    /// Example: with the wild at Number 2 and Numbers 1 and 3 cleared, a request landing on Number
    /// 1 finds the wild and shows the 300X900 glow on it.
    /// </summary>
    public override void IconAnimatedGlow(int rail, int iconnum)
    {
        foreach (IconDrawerBase iconDrawerBase in ReelDrawers[rail].IconDrawers)
        {
            if (iconDrawerBase.Number == InvertIconNum(iconnum))
            {
                NFLWinGlow glow = iconDrawerBase.GetComponent<NFLWinGlow>();

                // A cleared cell redirects to each icon with IconId 0 on the reel. Wild Numbers 1,
                // 2 and 3 glow on the wild with 600-up, 900 and 600-down art, while Numbers 0 and
                // 4 glow on the requested cell with 300X300. The art is always read from the
                // requested cell's glow.
                if (iconDrawerBase.IconId == -1)
                {
                    foreach (IconDrawerBase idb in ReelDrawers[rail].IconDrawers)
                    {
                        if (idb.IconId == 0)
                        {
                            NFLWinGlow gl = idb.GetComponent<NFLWinGlow>();
                            switch (idb.Number)
                            {
                                case 0:
                                    glow.ShowGlowAnimated(glow.GlowAnimated300X300);
                                    break;
                                case 1:
                                    gl.ShowGlowAnimated(glow.GlowAnimated300X600Up);
                                    break;
                                case 2:
                                    gl.ShowGlowAnimated(glow.GlowAnimated300X900);
                                    break;
                                case 3:
                                    gl.ShowGlowAnimated(glow.GlowAnimated300X600Down);
                                    break;
                                case 4:
                                    glow.ShowGlowAnimated(glow.GlowAnimated300X300);
                                    break;
                            }
                        }
                    }
                }

                else if (glow != null)
                {
                    // A wild hit directly is sized by its Number as above, and a wild at Number 0
                    // or 4 gets no glow here. Any other icon gets the single-cell 300X300 glow.
                    if (iconDrawerBase.IconId == 0)
                    {
                        switch (iconDrawerBase.Number)
                        {
                            case 1:
                                glow.ShowGlowAnimated(glow.GlowAnimated300X600Up);
                                break;
                            case 2:
                                glow.ShowGlowAnimated(glow.GlowAnimated300X900);
                                break;
                            case 3:
                                glow.ShowGlowAnimated(glow.GlowAnimated300X600Down);
                                break;
                        }
                    }
                    else
                    {
                        glow.ShowGlowAnimated(glow.GlowAnimated300X300);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same lookup and sizing as IconAnimatedGlow, showing the static glow art.
    /// </summary>
    public override void IconStaticGlow(int rail, int iconnum)
    {
        foreach (IconDrawerBase iconDrawerBase in ReelDrawers[rail].IconDrawers)
        {
            if (iconDrawerBase.Number == InvertIconNum(iconnum))
            {
                NFLWinGlow glow = iconDrawerBase.GetComponent<NFLWinGlow>();

                // As in IconAnimatedGlow, a cleared cell hands the glow to the wild, and cases 0
                // and 4 stay on the requested cell.
                if (iconDrawerBase.IconId == -1)
                {
                    foreach (IconDrawerBase idb in ReelDrawers[rail].IconDrawers)
                    {
                        if (idb.IconId == 0)
                        {
                            NFLWinGlow gl = idb.GetComponent<NFLWinGlow>();
                            switch (idb.Number)
                            {
                                case 0:
                                    glow.ShowGlowStatic(glow.GlowStatic300X300);
                                    break;
                                case 1:
                                    gl.ShowGlowStatic(glow.GlowStatic300X600Up);
                                    break;
                                case 2:
                                    gl.ShowGlowStatic(glow.GlowStatic300X900);
                                    break;
                                case 3:
                                    gl.ShowGlowStatic(glow.GlowStatic300X600Down);
                                    break;
                                case 4:
                                    glow.ShowGlowStatic(glow.GlowStatic300X300);
                                    break;
                            }
                        }
                    }
                }

                else if (glow != null)
                {
                    if (iconDrawerBase.IconId == 0)
                    {
                        switch (iconDrawerBase.Number)
                        {
                            case 1:
                                glow.ShowGlowStatic(glow.GlowStatic300X600Up);
                                break;
                            case 2:
                                glow.ShowGlowStatic(glow.GlowStatic300X900);
                                break;
                            case 3:
                                glow.ShowGlowStatic(glow.GlowStatic300X600Down);
                                break;
                        }
                    }
                    else
                    {
                        glow.ShowGlowStatic(glow.GlowStatic300X300);
                    }
                }
            }
        }
    }
}
