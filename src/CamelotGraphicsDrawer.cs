/*
 * Overrides icon animation and glow for the Camelot reels. Each method walks the drawers of one
 * reel and acts only on the drawer whose Number equals InvertIconNum of the requested position. If
 * no drawer matches, nothing happens.
 */
using System;

public class CamelotGraphicsDrawer : GraphicsDrawerBase
{

  #region Glow
  /// <summary>
  /// Icon id 14 plays animation 16, and every other icon plays animation 0.
  /// </summary>
  public override void AnimateIcon(int rail, int iconnum)
  {
    Array.ForEach(ReelDrawers[rail].IconDrawers,
               delegate(IconDrawerBase element)
               {
                 if (element.Number == InvertIconNum(iconnum))
                 {
                   if (element.IconId == 14)
                   {
                     element.Animate(16);
                   }
                   else
                   {
                     element.Animate(0);
                   }
                 }
               });
  }

  /// <summary>
  /// Drawers without a CamelotWinGlow component are skipped. For the rest, the component's own
  /// GlowAnimated value is passed to ShowGlowAnimated.
  /// </summary>
  public override void IconAnimatedGlow(int rail, int iconnum)
  {
    Array.ForEach(ReelDrawers[rail].IconDrawers, delegate(IconDrawerBase element)
                                                 {
                                                   if (element.Number == InvertIconNum(iconnum))
                                                   {
                                                     if (element.GetComponent<CamelotWinGlow>() != null)
                                                     {
                                                       element.GetComponent<CamelotWinGlow>().ShowGlowAnimated(element.GetComponent<CamelotWinGlow>().GlowAnimated);
                                                     }
                                                   }
                                                 });
  }

  /// <summary>
  /// Uses the same match as IconAnimatedGlow, but passes the component's GlowStatic value to
  /// ShowGlowStatic.
  /// </summary>
  public override void IconStaticGlow(int rail, int iconnum)
  {
    Array.ForEach(ReelDrawers[rail].IconDrawers, delegate(IconDrawerBase element)
                                                 {
                                                   if (element.Number == InvertIconNum(iconnum))
                                                   {
                                                     if (element.GetComponent<CamelotWinGlow>() != null)
                                                     {
                                                       element.GetComponent<CamelotWinGlow>().ShowGlowStatic(element.GetComponent<CamelotWinGlow>().GlowStatic);
                                                     }
                                                   }
                                                 });
  }
  #endregion
}
