/*
 * Graphics drawer for a three-row cascading slot that holds its sound clips and converts row
 * numbers to icon drawer indices through InvertIconNum.
 */
using UnityEngine;

public class PiratesGraphicsDrawer : GraphicsDrawerBase
{
    public AudioClip[] Multipliers;
    public AudioClip Bullet;
    public AudioClip FallIcons;
    public AudioClip BangIcons;

    public AudioSource AudioSource;

    public override int GetIconId(int rail, int iconnum)
    {
        iconnum = InvertIconNum(iconnum);
        return ReelDrawers[rail].IconDrawers[iconnum].IconId;
    }

    /// <summary>
    /// Maps 3 to 0, 2 to 1 and any other value to 2, so row 1 becomes index 2.
    /// </summary>
    public override int InvertIconNum(int num)
    {
        if (num == 3)
            num = 0;
        else if (num == 2)
            num = 1;
        else
            num = 2;

        return num;
    }

    /// <summary>
    /// The flag set here is what the reel later checks to destroy icons. The cast requires each
    /// matching drawer to be a PiratesIconDrawer.
    /// </summary>
    public virtual void SetIconAnimated(int rail, int iconnum)
    {
        foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
            if (iconDrawer.Number == InvertIconNum(iconnum))
                ((PiratesIconDrawer)iconDrawer).IsAnimated = true;
    }
}
