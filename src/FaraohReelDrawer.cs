/*
 * Sets a new icon id on every drawer of the reel whose Number matches the mapped position, then
 * turns that drawer's scale adjustment on only when the new id is listed in its iconsToHack array.
 */
using UnityEngine;

public class FaraohReelDrawer : ReelDrawerSpinType1
{
    public void ReplaceSpecificIcon(int iconnum, int iconid)
    {
		// Replace specific icon with icon number 1 -> icon 3, 3 -> 1, any else to 2
        var numToReplace = 2;
        if (iconnum == 3) numToReplace = 1;
        if (iconnum == 1) numToReplace = 3;

        foreach (var icon in IconDrawers)
        {
            if (icon.Number != numToReplace) continue;

            icon.SetIcon(iconid);

            if (icon.GetComponent<IconScaleHack>() != null)
            {
                // Cleared first, so an adjustment left over from the previous icon does not carry
                // over.
                icon.GetComponent<IconScaleHack>().hackActive = false;
                foreach (var i in icon.GetComponent<IconScaleHack>().iconsToHack)
                {
                    if (i == iconid)
                    {
                        icon.GetComponent<IconScaleHack>().hackActive = true;
                    }
                }
            }
        }
    }
}
