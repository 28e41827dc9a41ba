/*
 * Holds the state shared by the barrel bonus: win values, label colours, the highlight sprite, the
 * barrel count and the barrel drawers.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeerfestGraphicsDrawer : GraphicsDrawerBase
{
  public Sprite HighlightedBarrel;
  public int BarrelsCounter;
  public int BonusWinValue;
  public int[] BonusWinArray;
  public Color WinColor;
  public Color PossibleWinColor;
  public List<BeerfestIconDrawer> Barrels = new List<BeerfestIconDrawer>();
  public bool IsBarrelAnumationPlaying = true;
}
