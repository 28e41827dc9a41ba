/*
 * Handles the barrel slot's spins and sets up its bonus. SpinLogic passes the result grid to the
 * current spin event and counts icon 13 on the 5×3 grid. When at least three land, it queues a
 * bonus request whose reply fills the shared win values, plus a tap event that opens selection.
 * AddDoorsToList collects the matching drawers when the spin event finishes. Cheat, Cheat1 and
 * StartSpinCheat form a separate spin path that charges the bet and queues an extra bonus-enabling
 * request before the spin request.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;

public class BeerfestSlot : SlotBase
{
  private BeerfestGraphicsDrawer _beerfestGraphicsDrawer;

  public override void Start()
  {
    base.Start();
    SlotManager.CurrentSlot = 11;
    _beerfestGraphicsDrawer = (BeerfestGraphicsDrawer)GraphicsDrawerBase.Instance;

  }

  public override void SpinLogic()
  {
    

    _beerfestGraphicsDrawer.BarrelsCounter = 0;
    // The barrel drawers can only be collected after the spin event finishes and the reels show
    // the result.
    CurrentSpinAsyncEvent.Finish +=AddDoorsToList;

    bool isIntrigue = CheckIntrigueCondition(SpinResult.rails);
    if (isIntrigue)
    {
      CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, GraphicsDrawerBase.IntrigueTime, ReelWithBonusOrScatter, IsAdditionalIntriguePresent);
    }
    else
    {
      CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, 0f, -1, false);
    }

    // Clearing here drops the previous spin's barrels, and AddDoorsToList refills the list on
    // Finish.
    _beerfestGraphicsDrawer.Barrels.Clear();
    // GetBarrelsCounter also queues the bonus request when it finds three or more.
    _beerfestGraphicsDrawer.BarrelsCounter = GetBarrelsCounter();

    if (_beerfestGraphicsDrawer.BarrelsCounter >= 3)
    {
      BeerfestTapOnBarrelEvent beerfestTapOnBarrelEvent = new BeerfestTapOnBarrelEvent();
      // The tap event only opens input, and each BeerfestIconDrawer then handles the pick.
      beerfestTapOnBarrelEvent.Start += () =>
      {
        foreach (BeerfestIconDrawer icon in _beerfestGraphicsDrawer.Barrels)
        {
          icon.CanSelect = true;
          icon.Collider.enabled = true;
        }
      };
      VisualEventsQueue.AddEvent(beerfestTapOnBarrelEvent);
    }
  }
  public int GetBarrelsCounter()
  {
    int counter = 0;
    for (int i = 0; i < 5; i++)
    {
      for (int j = 0; j < 3; j++)
      {
        if (SpinResult.rails[i, j] == 13)
        {
          counter++;
        }
      }
    }
    // Each call that finds three or more matches queues another request.
    if (counter >= 3)
    {
      NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "bonus/special", new string[0]);
      networkRequestEvent.ResponceReseived += BonusGameProcesser;
      NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
    }

    return counter;
  }

  public void AddDoorsToList()
  {
    for (int i = 0; i < 5; i++)
    {
      for (int j = 0; j < 3; j++)
      {
        if (SpinResult.rails[i, j] == 13)
        {
          // j + 1 turns the zero-based row into a one-based icon number, which InvertIconNum maps
          // to a drawer's Number.
          BeerfestIconDrawer icon = (BeerfestIconDrawer)_beerfestGraphicsDrawer.ReelDrawers[i].GetIconByNumber(_beerfestGraphicsDrawer.InvertIconNum(j + 1));
          _beerfestGraphicsDrawer.Barrels.Add(icon);
        }
      }
    }
    if (_beerfestGraphicsDrawer.Barrels.Count >= 3)
    {
      foreach (BeerfestIconDrawer icon in _beerfestGraphicsDrawer.Barrels)
      {
        icon.TapMe.SetActive(true);
      }
    }
  }

  private void BonusGameProcesser(JSONNode result)
  {
    // A missing reply is reported, and the previous win values stay in place.
    if (result == null)
    {
      ExceptionsHandler.ChristmasSlotBonusGameException();
      return;
    }

    // Server multipliers are scaled by TotalBet: a win of 3 at a total bet of 20 gives 60.
    _beerfestGraphicsDrawer.BonusWinValue = UserData.TotalBet * result["data"]["win"].AsInt;

    int size = result["data"]["other"].Count;
    // One value is needed for each unpicked barrel, so the array holds the barrel count minus one.
    if (_beerfestGraphicsDrawer.BarrelsCounter - 1 == size)
    {
      _beerfestGraphicsDrawer.BonusWinArray = new int[size];
      for (int i = 0; i < size; i++)
      {
        _beerfestGraphicsDrawer.BonusWinArray[i] = UserData.TotalBet * result["data"]["other"][i].AsInt;
      }
      DebugConsole.LogError("Size = " + size);
    }
    else
    {
      // When the list length differs, extra entries are dropped and missing ones repeat the last
      // entry. For example, four barrels, other = [2, 5] and a total bet of 10 give [20, 50, 50].
      _beerfestGraphicsDrawer.BonusWinArray = new int[_beerfestGraphicsDrawer.BarrelsCounter - 1];
      for (int i = 0; i < size && i < _beerfestGraphicsDrawer.BarrelsCounter - 1; i++)
      {
        _beerfestGraphicsDrawer.BonusWinArray[i] = UserData.TotalBet * result["data"]["other"][i].AsInt;
      }

      for (int i = size; i < _beerfestGraphicsDrawer.BarrelsCounter - 1; i++)
      {
        _beerfestGraphicsDrawer.BonusWinArray[i] = UserData.TotalBet * result["data"]["other"][size - 1].AsInt;
      }

      DebugConsole.LogError("Size = " + (_beerfestGraphicsDrawer.BarrelsCounter - 1));
    }
    string debugString = _beerfestGraphicsDrawer.BonusWinArray.Aggregate(string.Empty, (current, val) => current + val + "  ");
    DebugConsole.LogError("Other = " + debugString);
  }
  public virtual void Cheat()
  {
    if (NetworkRequests.GlobalNetQueue.Events.Count != 0)
    {
      Debug.LogError("Network queue is not empty before spin for some reason, clearing");
      NetworkRequests.GlobalNetQueue.CurrentEvent.IsActive = false;
      NetworkRequests.GlobalNetQueue.Events.Clear();

      GameCenterSlot.RelogOnError("StartSpinCLick, Network queue is not empty on startspinclick!");
      StartupChangeStage();
    }
    Debug.LogWarning("START_STARTSPINCLICK");
    if (UserData.FreeSpins == 0)
    {
      GraphicsDrawerBase.TimeAnimated = GraphicsDrawerBase.NormalValue;
    }
    iTween.Stop(gameObject);
    UpdateLabels(true);
    if (IsInterruptWinlinesAnimation())
    {
      Debug.LogError("IsInterruptWinlinesAnimation == TRUE");
      StartNextSpinOnInterrupt = true;
    }
    Debug.LogWarning("RETURN == FALSE");
    // Cheat1 runs only if the reels are idle, no visual events are queued, no icons animate, the
    // last spin is over and no bonus game is pending.
    if (!GraphicsDrawerBase.Instance.IsReelsRotating() && VisualEventsQueue.Events.Count == 0 &&
      !GraphicsDrawerBase.Instance.IsIconsAnimating() && UserData.SpinOverFlag && !UserData.BonusGameAvailable)
    {
      Cheat1();
    }
  }

  public void Cheat1()
  {
    UserData.Win = 0;
    _spinBetTaken = false;
    // The bet is charged only outside free spins and boosters, and _spinBetTaken records whether
    // it was.
    if (!UserData.FreeSpinsActive && UserData.BoosterActivate == string.Empty)
    {
      iTween.Stop(gameObject);
      UserData.Balance -= UserData.TotalBet;
      _spinBetTaken = true;
    }
    DebugConsole.LogWarning("StartSpinClick Balance = " + UserData.Balance);
    UserData.TotalWin = 0;
    // Clearing SpinOverFlag keeps the gate in Cheat closed until the spin ends.
    UserData.SpinOverFlag = false;

    if (SlotGui.Instance.SpinDownEffect != null)
    {
      SlotGui.Instance.SpinDownEffect.SetActive(true);
      Timer timer = Timer.CreateTimer("Timer");
      timer.AddAction(DeactivateSpinDownEffect, 1f);
      timer.StartTimer();
    }

    Debug.Log("Start spin!");
    StartSpinCheat();
    UserData.Win = 0;
    SlotGui.Instance.GUI_DoubleButton.gameObject.SetActive(false);
    SlotGui.Instance.LockButtons(false);
  }

  public virtual void StartSpinCheat(bool onError = false)
  {
    if (onError)
    {
      NetworkRequests.GlobalNetQueue.Events.Clear();
    }

    // This request is queued ahead of the spin request, so it is sent first.
    NetworkRequestEvent re = new NetworkRequestEvent(true, "cheat/enableBonusGameBeer", new string[0]);
    NetworkRequests.GlobalNetQueue.AddEvent(re);

    NetworkRequestEvent netEvent = new NetworkRequestEvent(true, "spin", "bet=" + UserData.Bet, "lines=" + UserData.Lines);
    netEvent.ResponceReseived += CreateResultQueue;
    NetworkRequests.GlobalNetQueue.AddEvent(netEvent);

    SpinAsyncEvent spinEvent = new SpinAsyncEvent(GraphicsDrawerBase.SpinTime);
    spinEvent.Start += SlotGui.Instance.LockSpinButton;
    // SpinLogic later hands the result to the event stored in CurrentSpinAsyncEvent.
    CurrentSpinAsyncEvent = spinEvent;
    VisualEventsQueue.AddEvent(spinEvent);

  }
}
