/*
 * Graphics drawer for a slot with full-reel wilds and per-position wild overlays. Glow calls go to
 * the reel's WildFull drawer when it is active, using the 300X900 glow. Otherwise they go to the
 * icon at the inverted row, using the 300X300 glow. ShowReels shows or hides the reels and the
 * special mechanic root together.
 */
using UnityEngine;

public class WestGraphicsDrawer : GraphicsDrawerBase
{
    public GameObject SpecialMechanicRoot;

	public WildCutDrawer[] FixedReel1;
	public WildCutDrawer[] FixedReel2;
	public WildCutDrawer[] FixedReel3;
	public WildCutDrawer[] FixedReel4;
	public WildCutDrawer[] FixedReel5;

	public WildCutDrawer[][] FixedReels;

	public WildDrawer[] WildFull;
		
    public override void  Start () 
	{
		base.Start();	
        // Built after base.Start, so FixedReels[r] gives the overlay array for reel r, from 0 to
        // 4.
        FixedReels = new WildCutDrawer[][] {FixedReel1, FixedReel2, FixedReel3, FixedReel4, FixedReel5};
	    // The achievements GUI is switched off when this drawer starts.
	    SlotGui.Instance.GUI_Achievements.gameObject.SetActive(false);
	}
	
	public override void IconAnimatedGlow(int rail, int iconnum)
	{		
		if(WildFull[rail].IsActive)
        {
            WinGlow winGlow = WildFull[rail].gameObject.GetComponent<WinGlow>();
            if (winGlow != null)
            {
                winGlow.ShowGlowAnimated(winGlow.GlowAnimated300X900);
            }
		}else{
			foreach(IconDrawerBase iconDrawer in ReelDrawers[rail].IconDrawers){
				// The row passed in is first converted with InvertIconNum and then matched against
				// each drawer's Number.
				if(iconDrawer.Number == InvertIconNum(iconnum))
                {
                    WinGlow winGlow = iconDrawer.GetComponent<WinGlow>();
                    if (winGlow != null)
                    {
                        winGlow.ShowGlowAnimated(winGlow.GlowAnimated300X300);
                    }
				}
			}
		}
	}

	public override void IconStaticGlow(int rail, int iconnum)
	{
		if(WildFull[rail].IsActive)
        {
            WinGlow winGlow = WildFull[rail].gameObject.GetComponent<WinGlow>();
            if (winGlow != null)
            {
                winGlow.ShowGlowStatic(winGlow.GlowStatic300X900);
            }
		}else{
			foreach(IconDrawerBase iconDrawer in ReelDrawers[rail].IconDrawers){
				if(iconDrawer.Number == InvertIconNum(iconnum))
                {
                    WinGlow winGlow = iconDrawer.GetComponent<WinGlow>();
                    if (winGlow != null)
                    {
                        winGlow.ShowGlowStatic(winGlow.GlowStatic300X300);
                    }
				}
			}
		}
	}

    public override void ShowReels(bool flag)
    {
        foreach (ReelDrawerBase reelDrawer in ReelDrawers)
        {
            reelDrawer.gameObject.SetActive(flag);
        }
        SpecialMechanicRoot.gameObject.SetActive(flag);
    }
}
