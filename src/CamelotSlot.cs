/*
 * Builds the Camelot visual sequence for each spin. SpinLogic resets the sword flags and picks a
 * branch for respins, shield changes or a plain spin. It hands a grid to the current spin event
 * and queues sword, shield-change, respin and interrupt events. FindSwordIcon and FindShieldsIcons
 * scan a grid for ids 13 and 14, and each reel's SwordPresent flag allows one sword per reel per
 * spin.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Holds a reel index and a position. FindSwordIcon always sets iconPos to 0.
/// </summary>
public struct CamelotSwordIconHelper
{
  public int reelPos;
  public int iconPos;

  public CamelotSwordIconHelper(int _reelPos,int _iconPos)
  {
    reelPos = _reelPos;
    iconPos = _iconPos;
  }
}

public class CamelotSlot : SlotBase
{
  public const int EscaliburIcon = 13;
  private AudioClip _clip;
  private bool _specialsPresent;

  public override void Start()
  {
    base.Start();
    SlotManager.CurrentSlot = 10;
    DebugConsole.Log("My uID:" + UserData.Uid);
  }

  public override void SpinLogic()
  {
    // SwordPresent and DontCreate are reset on every reel so that the last spin's state does not
    // carry over.
    foreach (ReelDrawerBase reel in GraphicsDrawerBase.Instance.ReelDrawers)
    {
      CamelotReelDrawer reelDrawer = reel as CamelotReelDrawer;
      if (reelDrawer != null)
      {
        reelDrawer.SwordPresent = false;
      }
      foreach (IconDrawerBase icon in reel.IconDrawers)
      {
        icon.DontCreate = false;
      }
    }
    if (SpinResult.Respin)
    {
      // On a respin, the first grid (Spins[0]) drives intrigue and the spin event, and rails is
      // the grid after the respin.
      bool isIntrigue = CheckIntrigueCondition(SpinResult.Spins[0]);
      if (isIntrigue)
      {
        CurrentSpinAsyncEvent.SetSpinResult(SpinResult.Spins[0], false, GraphicsDrawerBase.IntrigueTime, ReelWithBonusOrScatter, IsAdditionalIntriguePresent);
      }
      else
      {
        CurrentSpinAsyncEvent.SetSpinResult(SpinResult.Spins[0], false, 0f, -1, false);
      }

      List<CamelotSwordIconHelper> swordIconHelper = FindSwordIcon(SpinResult.Spins[0]);
      VisualEventsQueue.AddEvent(new CamelotSwordIconEvent(swordIconHelper));
      if (SpinResult.CamelotShields)
      {
        // Shields found in the first grid are changed to match the final rails grid.
        VisualEventsQueue.AddEvent(new CamelotChangeIconsEvent(FindShieldsIcons(SpinResult.Spins[0]), SpinResult.rails));
      }
      VisualEventsQueue.AddEvent(new SpinEvent(2f, SpinResult.rails));
      VisualEventsQueue.AddEvent(new InterruptCamelotRespin(swordIconHelper));
      // Reels already flagged by the first search are skipped, so this finds swords only on other
      // reels.
      List<CamelotSwordIconHelper> swordIconHelper2 = FindSwordIcon(SpinResult.rails);
      if (swordIconHelper2.Count != 0)
      {
        VisualEventsQueue.AddEvent(new CamelotSwordIconEvent(swordIconHelper2));
        VisualEventsQueue.AddEvent(new InterruptCamelotRespin(swordIconHelper2));
      }
    }
    else if (SpinResult.CamelotShields)
    {
      bool isIntrigue = CheckIntrigueCondition(SpinResult.rails);
      if (isIntrigue)
      {
        CurrentSpinAsyncEvent.SetSpinResult(SpinResult.Spins[0], false, GraphicsDrawerBase.IntrigueTime, ReelWithBonusOrScatter, IsAdditionalIntriguePresent);
      }
      else
      {
        CurrentSpinAsyncEvent.SetSpinResult(SpinResult.Spins[0], false, 0f, -1, false);
      }
      // Spins[0] is shown first, and this event then updates the shield cells to rails.
      VisualEventsQueue.AddEvent(new CamelotChangeIconsEvent(FindShieldsIcons(SpinResult.Spins[0]), SpinResult.rails));
    }
    else
    {
      bool isIntrigue = CheckIntrigueCondition(SpinResult.rails);
      if (isIntrigue)
      {
        CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, GraphicsDrawerBase.IntrigueTime, ReelWithBonusOrScatter, IsAdditionalIntriguePresent);
      }
      else
      {
        CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, 0f, -1, false);
      }
    }
  }

  public void SpecialMechanic()
  {
    // The free-spin request is queued before the special mechanic request, and only the second has
    // a response handler.
    NetworkRequestEvent re = new NetworkRequestEvent(true, "cheat/addFreeSpins", string.Empty);
    NetworkRequestEvent netEvent = new NetworkRequestEvent(true, "cheat/camelotSpecialMechanic", new string[0]);
    netEvent.ResponceReseived += FSresp;
    NetworkRequests.GlobalNetQueue.AddEvent(re);
    NetworkRequests.GlobalNetQueue.AddEvent(netEvent);
  }

  private List<CamelotSwordIconHelper> FindSwordIcon(int[,] rails)
  {
    List<CamelotSwordIconHelper> @out = new List<CamelotSwordIconHelper>();
    for (int reelPos = 0; reelPos < rails.GetLength(0); reelPos++)
    {
      int iconPos = 0;
      for (int j = 0; j < rails.GetLength(1); j++)
      {
        // The first match sets SwordPresent, so each reel gives at most one helper. A reel with 13
        // in rows 0 and 2 adds a single entry.
        if (rails[reelPos, j] == EscaliburIcon && !(GraphicsDrawerBase.Instance.ReelDrawers[reelPos] as CamelotReelDrawer).SwordPresent)
        {
          CamelotSwordIconHelper helper = new CamelotSwordIconHelper(reelPos, 0);
          @out.Add(helper);
          CamelotReelDrawer reelDrawer = GraphicsDrawerBase.Instance.ReelDrawers[reelPos] as CamelotReelDrawer;
          if (reelDrawer != null)
          {
            reelDrawer.SwordPresent = true;
          }
        }
      }
    }
    return @out;
  }

  private List<KeyValuePair<int, int>> FindShieldsIcons(int[,] railsWithoutMerge)
  {
    List<KeyValuePair<int, int>> shieldsIcons = new List<KeyValuePair<int, int>>();
    // The bounds are fixed at 5 reels by 4 rows, and each pair is (reel, row).
    for (int i = 0; i < 5; i++)
    {
      for (int j = 0; j < 4; j++)
      {
        if (railsWithoutMerge[i, j] == 14)
        {
          shieldsIcons.Add(new KeyValuePair<int, int>(i, j));
        }
      }
    }
    return shieldsIcons;
  }
}
