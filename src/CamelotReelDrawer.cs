/// <summary>
/// A reel with a per-spin SwordPresent flag. ReplaceSpecificIcon maps position 1 to drawer Number
/// 3, 3 to 1 and anything else to 2. It sets that drawer's icon and enables IconScaleHack only if
/// the new id is listed in iconsToHack.
/// </summary>
public class CamelotReelDrawer : ReelDrawerSpinType1
{
  public bool SwordPresent;

  public void ReplaceSpecificIcon(int iconnum, int iconid)
  {
    int tempnum = 2;

    if (iconnum == 3)
    {
      tempnum = 1;
    }

    if (iconnum == 1)
    {
      tempnum = 3;
    }

    foreach (IconDrawerBase icon in IconDrawers)
    {
      if (icon.Number == tempnum)
      {
        icon.SetIcon(iconid);
        if (icon.GetComponent<IconScaleHack>() != null)
        {
          icon.GetComponent<IconScaleHack>().hackActive = false;
          foreach (int ii in icon.GetComponent<IconScaleHack>().iconsToHack)
          {
            if (ii == iconid)
            {
              icon.GetComponent<IconScaleHack>().hackActive = true;
            }

          }
        }
      }
    }
  }
}
