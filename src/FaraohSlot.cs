/*
 * Builds the reel grid from the spin result, puts special icons into it, sets the intrigue timing
 * and queues the visual events that follow a spin. HighlightWinlines then reads the same
 * SpinResult to queue the win line highlights.
 */
using UnityEngine;

public class FaraohSlot : SlotBase
{
    private bool _specialsPresent;

    public override void Start()
    {
        base.Start();
        SlotManager.CurrentSlot = 0;
        DebugConsole.Log("My uID:" + UserData.Uid);
    }

    public override void SpinLogic()
    {
        // Reset each spin, so specials from an earlier spin cannot queue the swap animation.
        _specialsPresent = false;
        
        // Only rows 0 to 3 are copied, so row 4 of each reel stays 0. A special overwrites the
        // cell at its recorded row with icon 10.
        var newspin = new int[5, 5];
        for (var i = 0; i < 5; i++)
        {
            for (var z = 0; z < 4; z++)
            {
                newspin[i, z] = SpinResult.rails[i, z];
            }

            if (SpinResult.specialPositions[i, 0] != -1)
            {
                newspin[i, SpinResult.specialPositions[i, 0]] = 10;
                _specialsPresent = true;
            }
        }

        var isIntrigue = CheckIntrigueCondition(newspin);
        if (isIntrigue)
        {
            CurrentSpinAsyncEvent.SetSpinResult(newspin, false, GraphicsDrawerBase.IntrigueTime, ReelWithBonusOrScatter,
                IsAdditionalIntriguePresent);
        }
        else
        {
            CurrentSpinAsyncEvent.SetSpinResult(newspin, false, 0, -1, false);
        }

        if (_specialsPresent)
        {
            VisualEventsQueue.AddEvent(new AnimateAndSwap(SpinResult));
        }
    }

    public override void HighlightWinlines()
    {
        // During auto spin or free spins, all win lines are highlighted in a single event.
        // Otherwise one event is queued per line, and only the first one unlocks the spin button
        // when it starts.
        if (UserData.IsAutoSpin || UserData.FreeSpins > 0 || UserData.FreeSpinsActive)
        {
            var winlines = SpinResult.winlineList;
            var highLight = new HighlightAllWinLines(SpinResult, winlines, ((FaraohGraphicsDrawer)GraphicsDrawerBase.Instance).DarkBG, true);

            highLight.Start += SlotGui.Instance.UnlockSpinButton;

            VisualEventsQueue.AddEvent(highLight);
        }
        else
        {
            var winlines = SpinResult.winlineList;

            for (var i = 0; i < SpinResult.totalWinlines; i++)
            {
                var highLight = new HighlightWinLine(i, SpinResult, winlines[i], ((FaraohGraphicsDrawer)GraphicsDrawerBase.Instance).DarkBG, true);

                if (i == 0) highLight.Start += SlotGui.Instance.UnlockSpinButton;

                VisualEventsQueue.AddEvent(highLight);
            }
        }
    }
}
