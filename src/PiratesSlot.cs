/*
 * Runs the spin cycle for the cascading Pirates slot. StartSpin sends a "spin" request, and
 * CreateResultQueue turns the parsed response into a queue of visual events. Each cascade step
 * gets win line highlights, an icon destruction event and, where that step has rails, a multiplier
 * display. Multipliers are hidden again at the start of every result. IsInterruptWinlinesAnimation
 * lets the player cut win line highlighting short outside free spins.
 */
using System.Collections.Generic;
using UnityEngine;

public class PiratesSlot : SlotBase
{
    /// <summary>
    /// Cached in Start, and ShowMultiplier reads its clips and AudioSource.
    /// </summary>
    private PiratesGraphicsDrawer _piratesGraphicsDrawer;

    /// <summary>
    /// Indexed by cascade step, so step i shows entry i.
    /// </summary>
    public GameObject[] Multipliers;

    public override void Start()
    {
        base.Start();
        // Disables collisions between physics layers 17 and 9 for this slot.
        Physics2D.IgnoreLayerCollision(17, 9);
        SlotManager.CurrentSlot = 9;
        _piratesGraphicsDrawer = GraphicsDrawerBase.Instance.GetComponent<PiratesGraphicsDrawer>();
        DebugConsole.Log("My uID:" + UserData.Uid);
    }

    public override void StartSpin(bool onError = false)
    {
        bool needTimeout = true;
        string requestId = "spin";
        // The request carries the current bet and line count. Its response goes to
        // CreateResultQueue, and the spin button locks when the request starts.
        string[] args = new[] { "bet=" + UserData.Bet, "lines=" + UserData.Lines };
        var spinRequest = new NetworkRequestEvent(needTimeout, requestId, args);
        spinRequest.ResponceReseived += CreateResultQueue;
        spinRequest.Start += SlotGui.Instance.LockSpinButton;
        NetworkRequests.GlobalNetQueue.AddEvent(spinRequest);
    }

    public override bool IsInterruptWinlinesAnimation()
    {
        // Interruption happens only outside free spins, with the reels stopped, events still
        // queued, icons animating, the spin not over, no autospin and no popup shown.
        if (UserData.FreeSpins == 0)
            if (
                !GraphicsDrawerBase.Instance.IsReelsRotating() &&
                VisualEventsQueue.Events.Count > 0 &&
                GraphicsDrawerBase.Instance.IsIconsAnimating() &&
                !UserData.SpinOverFlag &&
                !UserData.IsAutoSpin &&
                !PopupsManager.IsPopupShown)
            {
                VisualEventsQueue.CurrentEvent.InterruptEvent();
                // Static flag read by the highlight events, cleared again in CreateResultQueue for
                // the next result.
                PiratesHighlightWinline.InterruptWinlineHighlight = true;
                return true;
            }
            else {
                return false;
            }
        else
        {
            return false;
        }
    }

    public override void CreateResultQueue(SimpleJSON.JSONNode requestResult)
    {
        HideMultipliers();
        
        SpinOver overEvent;
        
        // With no response, a SpinOver event still runs so the balance updates, the failure is
        // reported and the spin button is unlocked.
        if (requestResult == null)
        {
            overEvent = new SpinOver(SpinResult);
            overEvent.Start += StartChangeBalance;
            VisualEventsQueue.AddEvent(overEvent);
            ExceptionsHandler.SpinResultException("Pirates");
            SlotGui.Instance.UnlockSpinButton();
            return;
        }
        
        SpinResult.ParsePirates(requestResult);
        GameManager.CurrentSpinResult = SpinResult;

        SlotGui.Instance.GUI_BoosterPanel.SetActive(false);
        SlotGui.Instance.LockButtons(false);
        PiratesHighlightWinline.InterruptWinlineHighlight = false;

        if (GameManager.CurrentSpinResult.PiratesFallings > 0)
        {
            // Uses the first cascade's rails, or the plain rails when that entry is null.
            int[,] rails = GameManager.CurrentSpinResult.PiratesRails[0];
            if (GameManager.CurrentSpinResult.PiratesRails[0] == null)
            {
                rails = GameManager.CurrentSpinResult.rails;
            }

            if (CheckIntrigueCondition(rails))
            {
                VisualEventsQueue.AddEvent(new FallDownIntrigueEvent(rails));
            }
            else
            {
                VisualEventsQueue.AddEvent(new FallDownEvent(rails));
            }
            AddLevelupPopup();
            // The first cascade's wild replacement and five-in-a-row overlay are queued here,
            // before the loop, which skips both for i of 0 so they are not queued twice.
            if (GameManager.CurrentSpinResult.WildReplacedList[0] != null)
            {
                VisualEventsQueue.AddEvent(new PiratesReplaceWild(GameManager.CurrentSpinResult.WildReplacedList[0]));
            }
            if (GameManager.CurrentSpinResult.PiratesFallings > 0 && GameManager.CurrentSpinResult.PiratesFiveInARowPresent[0])
            {
                VisualEventsQueue.AddEvent(new FiveInARowOverlay());
            }
            // A big win needs lastWin above five times the total bet: with a TotalBet of 10, a
            // lastWin of 60 qualifies and 50 does not.
            if (UserData.TotalBet * 5 < GameManager.CurrentSpinResult.UserStatus.lastWin)
            {
                VisualEventsQueue.AddEvent(new BigWinOverlay(0));
            }
            // FreeSpinsInit makes this overlay show only once.
            if (UserData.FreeSpins > 0 && !UserData.FreeSpinsInit)
            {
                VisualEventsQueue.AddEvent(new FreeSpinsOverlay(UserData.NewFreeSpins, false));
                UserData.FreeSpinsInit = true;
            }
            for (int i = 0; i < GameManager.CurrentSpinResult.PiratesFallings; i++)
            {
                if (GameManager.CurrentSpinResult.WildReplacedList[i] != null && i != 0)
                {
                    VisualEventsQueue.AddEvent(new PiratesReplaceWild(GameManager.CurrentSpinResult.WildReplacedList[i]));
                }
                if (i != 0 && GameManager.CurrentSpinResult.PiratesFiveInARowPresent[i])
                {
                    VisualEventsQueue.AddEvent(new FiveInARowOverlay());
                }
                List<int> winlines = GameManager.CurrentSpinResult.PiratesWinLinesList[i];
                // In autospin or free spins, one event highlights all of a step's win lines.
                // Otherwise each line gets its own event, and only the first unlocks the spin
                // button.
                if (UserData.IsAutoSpin || UserData.FreeSpins > 0 || UserData.FreeSpinsActive)
                {
                    if (winlines != null)
                    {
                        var winlinesHighlighting = new PiratesHighlightWinlines(i, 0, GameManager.CurrentSpinResult, winlines.ToArray());
                        winlinesHighlighting.Start += SlotGui.Instance.UnlockSpinButton;
                        VisualEventsQueue.AddEvent(winlinesHighlighting);
                    }
                }
                else
                {
                    // winlines[j] assumes the list holds at least PiratesTotalWinLines[i] entries.
                    for (int j = 0; j < GameManager.CurrentSpinResult.PiratesTotalWinLines[i]; j++)
                    {
                        PiratesHighlightWinline highlight = new PiratesHighlightWinline(i, j, GameManager.CurrentSpinResult, winlines[j]);
                        if (j == 0)
                        {
                            highlight.Start += SlotGui.Instance.UnlockSpinButton;
                        }
                        VisualEventsQueue.AddEvent(highlight);
                    }
                }
                PiratesDestroyIconsEvent dIcEvent = new PiratesDestroyIconsEvent(i, GameManager.CurrentSpinResult);
                // The lambda captures this copy of i, because a for loop variable is shared across
                // iterations and every handler would otherwise see its final value.
                int num = i;
                if (GameManager.CurrentSpinResult.PiratesRails[i] != null)
                {
                    dIcEvent.Start += (() => ShowMultiplier(num));
                }
                // Only the last step's destruction can show the double button, and only when no
                // free spins remain and the risk game is available.
                if (i == GameManager.CurrentSpinResult.PiratesFallings - 1)
                {
                    dIcEvent.Finish += (() =>
                    {
                        if (UserData.FreeSpins == 0 && UserData.RiskGameAvailable)
                        {
                            SlotGui.Instance.GUI_DoubleButton.gameObject.SetActive(true);
                            CommonSoundController.PlayDoubleButton();
                        }
                    });
                }
                VisualEventsQueue.AddEvent(dIcEvent);
            }
            // The bonus screenshot and overlay are queued after all cascade steps.
            if (GameManager.CurrentSpinResult.UserStatus.bonusGameAvailable)
            {
                VisualEventsQueue.AddEvent(new ScreenshotEvent());
                VisualEventsQueue.AddEvent(new BonusGameOverlay());
            }
        }
        else
        {
            // Without cascades, a single fall-down event shows the rails, using the intrigue
            // variant when the check passes.
            GameEvent re;
            if (CheckIntrigueCondition(GameManager.CurrentSpinResult.rails))
            {
                re = new FallDownIntrigueEvent(GameManager.CurrentSpinResult.rails);
            }
            else
            {
                re = new FallDownEvent(GameManager.CurrentSpinResult.rails);
            }

            VisualEventsQueue.AddEvent(re);
            if (GameManager.CurrentSpinResult.UserStatus.bonusGameAvailable)
            {
                VisualEventsQueue.AddEvent(new ScreenshotEvent());
                VisualEventsQueue.AddEvent(new BonusGameOverlay());
            }
            AddLevelupPopup();
        }
        // Free spins begin when they are granted but not yet active. FreeSpinsEndEvent and the
        // achievements event are queued for every parsed result, before SpinOver.
        if (!UserData.FreeSpinsActive && UserData.FreeSpins > 0)
        {
            VisualEventsQueue.AddEvent(new FreeSpinsBeginEvent());
        }
        VisualEventsQueue.AddEvent(new FreeSpinsEndEvent());
        VisualEventsQueue.AddEvent(new AddAchievementsEvent(VisualEventsQueue));
        SpinOver();
        UpdateLabels(false);
    }

    public void HideMultipliers()
    {
        foreach (GameObject mult in Multipliers)
        {
            mult.SetActive(false);
        }
    }

    public void ShowMultiplier(int mult)
    {
        // A step beyond the Multipliers array shows nothing. The same index picks the sound clip.
        if (Multipliers.Length > mult)
        {
            Multipliers[mult].SetActive(true);
            _piratesGraphicsDrawer.AudioSource.PlayOneShot(_piratesGraphicsDrawer.Multipliers[mult]);
        }
    }


    public void ShowBigWin()
    {
        GameManager.CurrentSpinResult.UserStatus.lastWin = 3456;
        VisualEventsQueue.AddEvent(new BigWinOverlay(0));
    }
}
