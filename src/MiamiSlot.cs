/*
 * Runs the spin flow for slot 4. It turns server spin results into a queue of visual events and
 * rebuilds locked reels once a spin is over. A spin started through Cheat first passes its gates.
 * Cheat1 then takes the bet, and StartSpinCheat queues a special request ahead of the normal spin
 * request and puts a SpinAsyncEvent on the visual queue. SpinLogic fills that event with the first
 * result and appends further spins and lock events. SpinResult.rails is shared state: when no
 * extra spins came back, FindReelsWithCopgirl and SetRandomCopgirl rewrite it in place before it
 * is shown.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Engine.Async;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using Random = UnityEngine.Random;

public class MiamiSlot : SlotBase
{
    /// <summary>
    /// Cached in Start from GraphicsDrawerBase.Instance. The as-cast leaves it null if the scene's
    /// drawer is another type, and every method here reads ReelDrawers through it.
    /// </summary>
    private MiamiGraphicsDrawer _miamiGraphicsDrawer;

    public MiamiSlot()
    {
        
    }

    public override void Start()
    {
        base.Start();
        // Slot id 4 identifies this slot to SlotManager; NFLSlot uses 6.
        SlotManager.CurrentSlot = 4;
        DebugConsole.Log("My uID:" + UserData.Uid);
        _miamiGraphicsDrawer = GraphicsDrawerBase.Instance as MiamiGraphicsDrawer;
    }

    public override void SpinLogic()
    {
        // Every reel is unlocked before the new result is queued. The cast assumes each reel
        // drawer is a MiamiReelDrawer.
        for (int i = 0; i < _miamiGraphicsDrawer.ReelDrawers.Length; i++)
        {
            MiamiReelDrawer reelDrawer = _miamiGraphicsDrawer.ReelDrawers[i] as MiamiReelDrawer;
            reelDrawer.IsReelLocked = false;
        }

        // With no extra spins, each reel holding icon 0 in any row gets a fresh random pattern of
        // 0s. The rails shown below are therefore the rewritten ones.
        if (SpinResult.Spins == null)
        {
            List<int> reels = FindReelsWithCopgirl();
            DebugConsole.LogError("NULL");
            if (reels.Count > 0)
            {
                foreach (int i in reels)
                {
                    SetRandomCopgirl(i);
                }
            }
        }
        if (SpinResult.Spins != null)
        {
            // The first extra spin goes into the SpinAsyncEvent created by StartSpinCheat, each
            // later one becomes its own 2-second SpinEvent, and rails is shown last. With Spins of
            // length 3 the order is Spins[0], Spins[1], Spins[2], rails.
            CurrentSpinAsyncEvent.SetSpinResult(SpinResult.Spins[0]);

            MiamiGungsterLockEvent miamiGungsterLockEvent = new MiamiGungsterLockEvent();
            MiamiCopGirlLockEvent miamiCopGirlLockEvent = new MiamiCopGirlLockEvent();
            // After every shown result a cop girl lock event is queued. A gangster lock event
            // follows only when IsCopGirlPresent finds a lock icon in that same result.
            VisualEventsQueue.AddEvent(miamiCopGirlLockEvent);
            if (IsCopGirlPresent(_miamiGraphicsDrawer, SpinResult.Spins[0]))
            {
                VisualEventsQueue.AddEvent(miamiGungsterLockEvent);
            }

            for (int i = 1; i < SpinResult.Spins.Length; i++)
            {
                VisualEventsQueue.AddEvent(new SpinEvent(2.0f, SpinResult.Spins[i]));
                miamiGungsterLockEvent = new MiamiGungsterLockEvent();
                miamiCopGirlLockEvent = new MiamiCopGirlLockEvent();
                VisualEventsQueue.AddEvent(miamiCopGirlLockEvent);
                if (IsCopGirlPresent(_miamiGraphicsDrawer, SpinResult.Spins[i]))
                {
                    VisualEventsQueue.AddEvent(miamiGungsterLockEvent);
                }
            }

            // The final rails get an intrigue spin when the intrigue condition holds, with
            // IsAdditionalIntriguePresent passed through as the flag; otherwise they get a plain
            // 2-second spin.
            if (CheckIntrigueCondition(SpinResult.rails))
            {
                if (IsAdditionalIntriguePresent)
                {
                    VisualEventsQueue.AddEvent(new SpinIntrigueEvent(2.0f, GraphicsDrawerBase.IntrigueTime, true, ReelWithBonusOrScatter, SpinResult.rails));
                }
                else
                {
                    VisualEventsQueue.AddEvent(new SpinIntrigueEvent(2.0f, GraphicsDrawerBase.IntrigueTime, false, ReelWithBonusOrScatter, SpinResult.rails));
                }

                miamiGungsterLockEvent = new MiamiGungsterLockEvent();
                miamiCopGirlLockEvent = new MiamiCopGirlLockEvent();
                VisualEventsQueue.AddEvent(miamiCopGirlLockEvent);
                if (IsCopGirlPresent(_miamiGraphicsDrawer, SpinResult.rails))
                {
                    VisualEventsQueue.AddEvent(miamiGungsterLockEvent);
                }
            }
            else
            {
                VisualEventsQueue.AddEvent(new SpinEvent(2.0f, SpinResult.rails));

                miamiGungsterLockEvent = new MiamiGungsterLockEvent();
                miamiCopGirlLockEvent = new MiamiCopGirlLockEvent();
                VisualEventsQueue.AddEvent(miamiCopGirlLockEvent);
                if (IsCopGirlPresent(_miamiGraphicsDrawer, SpinResult.rails))
                {
                    VisualEventsQueue.AddEvent(miamiGungsterLockEvent);
                }
            }
        }
        else
        {
            // Without extra spins the single result goes straight into the current spin event,
            // with intrigue settings when the condition holds.
            bool intrigue = CheckIntrigueCondition(SpinResult.rails);
            if (intrigue)
            {
                CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, GraphicsDrawerBase.IntrigueTime, ReelWithBonusOrScatter, IsAdditionalIntriguePresent);
            }
            else
            {
                CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails);
            }

            MiamiGungsterLockEvent miamiGungsterLockEvent = new MiamiGungsterLockEvent();
            MiamiCopGirlLockEvent miamiCopGirlLockEvent = new MiamiCopGirlLockEvent();
            VisualEventsQueue.AddEvent(miamiCopGirlLockEvent);
            if (IsCopGirlPresent(_miamiGraphicsDrawer, SpinResult.rails))
            {
                VisualEventsQueue.AddEvent(miamiGungsterLockEvent);
            }
        }
    }

    /// <summary>
    /// Copies each reel's three rows from rails and asks that reel's drawer for the position of
    /// lock icon 0. The first reel answering anything other than -1 ends the search with true.
    /// rails must have at least ReelDrawers.Length reels with three rows each.
    /// </summary>
    public bool IsCopGirlPresent(MiamiGraphicsDrawer mgd, int[,] rails)
    {
        for (int i = 0; i < mgd.ReelDrawers.Length; i++)
        {
            int[] reel = new int[3];
            reel[0] = rails[i, 0];
            reel[1] = rails[i, 1];
            reel[2] = rails[i, 2];
            MiamiReelDrawer reelDrawer = mgd.ReelDrawers[i] as MiamiReelDrawer;
            int positionCopGirl = reelDrawer.GetLockIconPosition(reel, 0);
            if (positionCopGirl != -1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// For each locked reel that has an icon with IconId 0, Number 2 gets icon 0, Numbers 1 and 3
    /// are cleared and Numbers 0, 4 and 5 get random icons. CutBG then fades to zero alpha with
    /// zero duration and WildLock is hidden. The same is then done for IconId 13, hiding
    /// GungsterLock instead.
    /// </summary>
    public override void SpinOverEnd()
    {
        #region Cop Girl
        for (int i = 0; i < _miamiGraphicsDrawer.ReelDrawers.Length; i++)
        {
            MiamiReelDrawer reelDrawer = _miamiGraphicsDrawer.ReelDrawers[i] as MiamiReelDrawer;
            if (reelDrawer != null)
            {
                Debug.LogWarning("IsReelLocked = " + reelDrawer.IsReelLocked);
                if (reelDrawer.IsReelLocked)
                {
                    // position only works as a found flag; it is set to 0, never to the icon's
                    // index.
                    int position = -1;
                    foreach (IconDrawerBase icon in reelDrawer.IconDrawers)
                    {
                        if (icon.IconId == 0)
                        {
                            position = 0;
                        }
                    }

                    Debug.LogWarning("Pos = " + position);
                    if (position != -1)
                    {
                        foreach (IconDrawerBase icon in reelDrawer.IconDrawers)
                        {
                            if (icon.Number == 0 || icon.Number == 4 || icon.Number == 5)
                            {
                                icon.gameObject.SetActive(true);
                                icon.SetRandomIcon();
                            }

                            if (icon.Number == 1 || icon.Number == 3)
                            {
                                icon.ClearIcon();
                            }

                            if (icon.Number == 2)
                            {
                                icon.gameObject.SetActive(true);
                                icon.SetIcon(0);
                            }
                        }
                        reelDrawer.CutBG.DOFade(0.0f, 0.0f);
                        reelDrawer.WildLock.gameObject.SetActive(false);
                    }

                    // This second scan runs after the first pass may have rewritten the reel, so
                    // it sees those new icons.
                    position = -1;
                    foreach (IconDrawerBase icon in reelDrawer.IconDrawers)
                    {
                        if (icon.IconId == 13)
                        {
                            position = 0;
                        }
                    }
                    if (position != -1)
                    {
                        foreach (IconDrawerBase icon in reelDrawer.IconDrawers)
                        {
                            if (icon.Number == 0 || icon.Number == 4 || icon.Number == 5)
                            {
                                icon.gameObject.SetActive(true);
                                icon.SetRandomIcon();
                            }

                            if (icon.Number == 1 || icon.Number == 3)
                            {
                                icon.ClearIcon();
                            }

                            if (icon.Number == 2)
                            {
                                icon.gameObject.SetActive(true);
                                icon.SetIcon(13);
                            }
                        }
                        reelDrawer.CutBG.DOFade(0.0f, 0.0f);
                        reelDrawer.GungsterLock.gameObject.SetActive(false);
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Scans a fixed grid of 5 reels by 3 rows and returns each reel index once if any of its rows
    /// holds icon 0. isReelAdded stops duplicates, so rows {4, 0, 0} on reel 2 add 2 only once.
    /// </summary>
    public List<int> FindReelsWithCopgirl()
    {
        List<int> reelsWithCopgirl = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            bool isReelAdded = false;
            for (int j = 0; j < 3; j++)
            {
                if (SpinResult.rails[i, j] == 0 && !isReelAdded)
                {
                    isReelAdded = true;
                    reelsWithCopgirl.Add(i);
                }
            }
        }

        return reelsWithCopgirl;
    }

    /// <summary>
    /// Overwrites the three rows of one reel with a random lock pattern. Random.Range(0, 7) yields
    /// 0 to 6: 0 zeroes row 0, 1 zeroes row 2, 2 zeroes rows 0 and 1, 3 zeroes rows 1 and 2, and 4
    /// to 6 zero all three. A full reel of 0s therefore comes up three times in seven. The other
    /// rows get 1 to 7, because the int overload excludes its upper bound.
    /// </summary>
    public void SetRandomCopgirl(int rail)
    {
        int varCG = Random.Range(0, 7);
        if (varCG == 0)
        {
            SpinResult.rails[rail, 0] = 0;
            SpinResult.rails[rail, 1] = Random.Range(1, 8);
            SpinResult.rails[rail, 2] = Random.Range(1, 8);
        }
        if (varCG == 1)
        {
            SpinResult.rails[rail, 0] = Random.Range(1, 8);
            SpinResult.rails[rail, 1] = Random.Range(1, 8);
            SpinResult.rails[rail, 2] = 0;
        }
        if (varCG == 2)
        {
            SpinResult.rails[rail, 0] = 0;
            SpinResult.rails[rail, 1] = 0;
            SpinResult.rails[rail, 2] = Random.Range(1, 8);
        }
        if (varCG == 3)
        {
            SpinResult.rails[rail, 0] = Random.Range(1, 8);
            SpinResult.rails[rail, 1] = 0;
            SpinResult.rails[rail, 2] = 0;
        }
        if (varCG == 4 || varCG == 5 || varCG == 6 || varCG == 7)
        {
            SpinResult.rails[rail, 0] = 0;
            SpinResult.rails[rail, 1] = 0;
            SpinResult.rails[rail, 2] = 0;
        }
    }

    /// <summary>
    /// First clears any leftover network events and relogs, then resets per-spin state. It starts
    /// the spin through Cheat1 only when the reels have stopped, the visual queue is empty, no icon
    /// is animating, the previous spin is over and no bonus game is waiting.
    /// </summary>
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
            // Outside free spins the shared animation time goes back to its normal value;
            // WildLockDrawer times its animation against it.
            GraphicsDrawerBase.TimeAnimated = GraphicsDrawerBase.NormalValue;
        }

        iTween.Stop(gameObject);
        UpdateLabels(true);
        if (IsInterruptWinlinesAnimation())
        {
            Debug.LogError("IsInterruptWinlinesAnimation == TRUE");
            // Only sets a flag; the gate below still decides whether this call starts a spin.
            StartNextSpinOnInterrupt = true;
        }
		
		Debug.LogWarning("RETURN == FALSE");
		if (!GraphicsDrawerBase.Instance.IsReelsRotating() && VisualEventsQueue.Events.Count == 0 && !GraphicsDrawerBase.Instance.IsIconsAnimating() && UserData.SpinOverFlag && !UserData.BonusGameAvailable)
		{
			Cheat1();
		}
    }

    /// <summary>
    /// Resets win totals, takes the bet unless free spins or a booster are active, and starts the
    /// spin requests. _spinBetTaken records whether the balance was reduced.
    /// </summary>
    public void Cheat1()
    {
        UserData.Win = 0;
        _spinBetTaken = false;
        if (!UserData.FreeSpinsActive && UserData.BoosterActivate == string.Empty)
        {
            iTween.Stop(gameObject);
            UserData.Balance -= UserData.TotalBet;
            _spinBetTaken = true;
        }

        DebugConsole.LogWarning("StartSpinClick Balance = " + UserData.Balance);
        UserData.TotalWin = 0;
        // Cheat only starts a spin while SpinOverFlag is true, so clearing it blocks another start
        // through that gate until it is set again.
        UserData.SpinOverFlag = false;
        if (SlotGui.Instance.SpinDownEffect != null)
        {
            SlotGui.Instance.SpinDownEffect.SetActive(true);
            // Shows the spin-down effect for one second, after which the timer calls
            // DeactivateSpinDownEffect.
            Timer t = Timer.CreateTimer("Timer");
            t.AddAction(DeactivateSpinDownEffect, 1.0f);
            t.StartTimer();
        }

        Debug.Log("Start spin!");
        StartSpinCheat();
        UserData.Win = 0;
        SlotGui.Instance.GUI_DoubleButton.gameObject.SetActive(false);
        SlotGui.Instance.LockButtons(false);
    }

	/// <summary>
	/// Queues the special-mechanic request ahead of the spin request, so it enters the network
	/// queue first. Only the spin response is wired to CreateResultQueue. onError empties the queue
	/// before both are added.
	/// </summary>
	public virtual void StartSpinCheat(bool onError = false)
	{
		if (onError)
		{
			NetworkRequests.GlobalNetQueue.Events.Clear();
		}

		NetworkRequestEvent rqenCheat = new NetworkRequestEvent(true, "cheat/miamiSpecialMechanic");
		NetworkRequests.GlobalNetQueue.AddEvent(rqenCheat);
		NetworkRequestEvent rqen = new NetworkRequestEvent(true, "spin", "bet=" + UserData.Bet, "lines=" + UserData.Lines);
		rqen.ResponceReseived += CreateResultQueue;
		NetworkRequests.GlobalNetQueue.AddEvent(rqen);
		// Stored as CurrentSpinAsyncEvent, which SpinLogic later fills with the result; its Start
		// locks the spin button.
		SpinAsyncEvent spinAsyncEvent = new SpinAsyncEvent(GraphicsDrawerBase.SpinTime);
		spinAsyncEvent.Start += SlotGui.Instance.LockSpinButton;
        CurrentSpinAsyncEvent = spinAsyncEvent;
        VisualEventsQueue.AddEvent(spinAsyncEvent);
    }
}
