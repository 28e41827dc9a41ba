/*
 * Runs the dinner slot's spin and win-line logic. When the response has an ice_creams grid,
 * SpinLogic uses it instead of the plain reel result and marks the spin as special, which makes
 * highlighting drop the last win line. During auto or free spins, all lines are highlighted in one
 * event; otherwise one event per line is queued. Cheat, Cheat1 and StartSpinCheat mirror a spin
 * start but send a cheat/dinerSpecialMechanic request ahead of the spin request.
 */
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Represents a logic for dinner slot
/// </summary>
public class DinnerSlot : SlotBase
{
    private DinnerGraphicsDrawer _dinnerGraphicsDrawer;

    private bool _specialMechanic;

    public override void Start()
    {
        base.Start();
        SlotManager.CurrentSlot = 2;
        DebugConsole.Log("My uID:" + UserData.Uid);
        _dinnerGraphicsDrawer = GraphicsDrawerBase.Instance as DinnerGraphicsDrawer;
    }

    public override void SpinLogic()
    {
        _specialMechanic = false;

        // The grid is 5 by 5, but only the first four entries of each of the five reels are filled
        // from ice_creams; the rest stay 0.
        int[,] rails = new int[5,5];
        // Presence is judged by the node's string form being non-empty.
        if (RequestResult["data"]["result"]["ice_creams"].ToString().Length > 0)
        {
            DebugConsole.LogError("Ice creams present");
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    rails[i, j] = RequestResult["data"]["result"]["ice_creams"][i][j].AsInt;
                }
            }
            _specialMechanic = true;

            CurrentSpinAsyncEvent.SetSpinResult(rails, false, 0, -1, false);
        }
        else
        {
            CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, 0f, -1, false);
        }
    }

    public override void HighlightWinlines()
    {
        if (UserData.IsAutoSpin || UserData.FreeSpins>0)
        {
            int[] winlineIds = SpinResult.winlineList;
            int winLines = SpinResult.totalWinlines;
            // A special spin drops one win line; for example, 3 win lines become 2 and the id
            // array is cut to its first two entries. The resize happens only when the new count is
            // below the array length.
            if (_specialMechanic)
            {
                winLines--;
                if (winLines >= 0 && winLines < winlineIds.Length)
                    System.Array.Resize(ref winlineIds, winLines);
            }
            var winHighlightEvent = new DinnerHighlightWinLines(this.SpinResult, winlineIds, _dinnerGraphicsDrawer.DarkBG, _specialMechanic);
                // The combined event unlocks the spin button when it starts.
                winHighlightEvent.Start += SlotGui.Instance.UnlockSpinButton;
            VisualEventsQueue.AddEvent(winHighlightEvent);
        } 
        else
        {
            int[] winlineIds = SpinResult.winlineList;
            int winLines = SpinResult.totalWinlines;
            if (_specialMechanic)
            {
                winLines--;
            }
            for (int i = 0; i < winLines; i++)
            {
                var winHighlightEvent = new DinnerHighlightWinLine(i, SpinResult, winlineIds[i], _dinnerGraphicsDrawer.DarkBG, _specialMechanic);
                // Only the first line's event unlocks the spin button, so the button unlocks as
                // soon as highlighting begins.
                if (i == 0)
                    winHighlightEvent.Start += SlotGui.Instance.UnlockSpinButton;
                VisualEventsQueue.AddEvent(winHighlightEvent);
            }
        }
    }

    public virtual void Cheat()
    {
        // If the network queue is not empty, its current event is deactivated, the queue is
        // cleared, and a relog and startup stage change run before continuing.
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

        iTween.Stop(this.gameObject);
        UpdateLabels(true);
        // An interrupted win-line animation only sets StartNextSpinOnInterrupt; the checks below
        // still decide whether Cheat1 runs.
        if (IsInterruptWinlinesAnimation())
        {
            Debug.LogError("IsInterruptWinlinesAnimation == TRUE");
            StartNextSpinOnInterrupt = true;
        }
        Debug.LogWarning("RETURN == FALSE");

        // Cheat1 runs only when the reels are stopped, no visual events or icon animations remain,
        // the previous spin is over and no bonus game is waiting.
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
        // The bet is taken from the balance only outside free spins and with no active booster;
        // _spinBetTaken records whether it was taken.
        if (!UserData.FreeSpinsActive && UserData.BoosterActivate == string.Empty)
        {
            iTween.Stop(this.gameObject);
            UserData.Balance -= UserData.TotalBet;
            _spinBetTaken = true;
        }

        DebugConsole.LogWarning("StartSpinClick Balance = " + UserData.Balance);
        UserData.TotalWin = 0;
        UserData.SpinOverFlag = false;
        if (SlotGui.Instance.SpinDownEffect != null)
        {
            SlotGui.Instance.SpinDownEffect.SetActive(true);

            // A timer turns the spin-down effect off after one second.
            Timer deactivateTimer = Timer.CreateTimer("Timer");
            deactivateTimer.AddAction(DeactivateSpinDownEffect, 1f);
            deactivateTimer.StartTimer();
        }
        Debug.Log("Start spin!");
        StartSpinCheat(false);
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

        // The cheat request is queued ahead of the spin request; only the spin response is
        // handled, by CreateResultQueue.
        var requestNetEvent = new NetworkRequestEvent(true, "cheat/dinerSpecialMechanic");
        NetworkRequests.GlobalNetQueue.AddEvent(requestNetEvent);
        var requestEvent = new NetworkRequestEvent(true, "spin", "bet=" + UserData.Bet, "lines=" + UserData.Lines);
        requestEvent.ResponceReseived += CreateResultQueue;
        NetworkRequests.GlobalNetQueue.AddEvent(requestEvent);

        var spinAsyncEvent = new SpinAsyncEvent(GraphicsDrawerBase.SpinTime);
        spinAsyncEvent.Start += SlotGui.Instance.LockSpinButton;
        // Stored as CurrentSpinAsyncEvent, so SpinLogic can later set its result.
        CurrentSpinAsyncEvent = spinAsyncEvent;
        VisualEventsQueue.AddEvent(spinAsyncEvent);
    }


}
