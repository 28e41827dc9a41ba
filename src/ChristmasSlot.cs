/*
 * Runs the per-spin logic of the Christmas slot's door bonus. SpinLogic resets the door state and
 * passes the server reels to the spin event. It then counts door symbols (id 13); with three or
 * more, it requests the bonus prizes and queues a tap event that enables the doors. When the spin
 * event finishes, AddDoorsToList collects the door icon drawers from the reels. BonusGameProcesser
 * turns the response into the tapped door's prize and the other doors' prizes, scaled by the total
 * bet.
 */
using System;
using SimpleJSON;
using UniLinq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Represents a logic for christmas slot
/// </summary>
public class ChristmasSlot : SlotBase
{
    private ChristmasGraphicsDrawer _christmasGraphicsDrawer;

    public override void Start()
    {
        base.Start();
        SlotManager.CurrentSlot = 5;
        DebugConsole.Log("My uID:" + UserData.Uid);
        _christmasGraphicsDrawer = GraphicsDrawerBase.Instance as ChristmasGraphicsDrawer;
    }

    public override void SpinLogic()
    {
        _christmasGraphicsDrawer.DoorsCounter = 0;
        // Door drawers are collected from the reels only when the spin event finishes.
        CurrentSpinAsyncEvent.Finish += AddDoorsToList;
        // With intrigue, the spin result carries IntrigueTime and ReelWithBonusOrScatter;
        // otherwise a zero delay and -1 are passed.
        var needToIntrigue = CheckIntrigueCondition(SpinResult.rails);
        if (needToIntrigue)
        {
            CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, GraphicsDrawerBase.IntrigueTime,
                ReelWithBonusOrScatter, IsAdditionalIntriguePresent);
        }
        else
        {
            CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, 0f, -1, false);
        }

        _christmasGraphicsDrawer.Doors.Clear();
        _christmasGraphicsDrawer.DoorsCounter = GetDoorsCount();

        if (_christmasGraphicsDrawer.DoorsCounter >= 3)
        {
            var anim = new ChristmasTapOnDoorEvent();
            // When the tap event starts, it enables selection and the collider on every collected
            // door.
            anim.Start += (() =>
            {
                foreach (var door in this._christmasGraphicsDrawer.Doors)
                {
                    door.CanSelect = true;
                    door.Collider.enabled = true;
                }
            });
            VisualEventsQueue.AddEvent(anim);
        }
    }

    public int GetDoorsCount()
    {
        int doorsCount = 0;
        // Scans the 5 by 3 result grid for id 13; for example, two doors on reel 0 and one on reel
        // 4 give 3, which also queues the bonus request.
        for (int rail = 0; rail < 5; rail++)
        {
            for (int iconNum = 0; iconNum < 3; iconNum++)
            {
                if (SpinResult.rails[rail, iconNum] == 13)
                {
                    doorsCount++;
                }
            }
        }
        if (doorsCount >= 3)
        {
            var request = new NetworkRequestEvent(true, "bonus/special");
            request.ResponceReseived += BonusGameProcesser;
            NetworkRequests.GlobalNetQueue.AddEvent(request);
        }

        return doorsCount;
    }

    public void AddDoorsToList()
    {
        for (int rail = 0; rail < 5; rail++)
        {
            for (int iconNum = 0; iconNum < 3; iconNum++)
            {
                if (SpinResult.rails[rail, iconNum] == 13)
                {
                    // iconNum + 1 is converted by InvertIconNum into the drawer Number for that
                    // row before the lookup.
                    _christmasGraphicsDrawer.Doors.Add((ChristmasIconDrawer)_christmasGraphicsDrawer.ReelDrawers[rail].GetIconByNumber(_christmasGraphicsDrawer.InvertIconNum(iconNum + 1)));
                }
            }
        }
    }

    private void BonusGameProcesser(JSONNode result)
    {
        if (result == null)
        {
            ExceptionsHandler.ChristmasSlotBonusGameException();
            return;
        }
        // Prizes are multipliers from the response times TotalBet; for example, a win of 5 at a
        // total bet of 20 gives 100.
        _christmasGraphicsDrawer.BonusWinValue = (UserData.TotalBet*result["data"]["win"].AsInt);
        int otherCount = result["data"]["other"].Count;
        // One alternative prize is needed for each door not tapped, hence DoorsCounter - 1.
        if (_christmasGraphicsDrawer.DoorsCounter - 1 == otherCount)
        {
            _christmasGraphicsDrawer.BonusWinArray = new int[otherCount];
            for (int i = 0; i < otherCount; i++)
            {
                _christmasGraphicsDrawer.BonusWinArray[i] = UserData.TotalBet*result["data"]["other"][i].AsInt;
            }
            DebugConsole.LogError("Size = " + otherCount);
        }
        else
        {
            // When the counts differ, the array still gets DoorsCounter - 1 entries: server values
            // fill what they can and the last server value repeats for the rest. For example, 4
            // doors and other = [2,3] at a bet of 10 give [20,30,30]; surplus server values are
            // dropped.
            _christmasGraphicsDrawer.BonusWinArray = new int[_christmasGraphicsDrawer.DoorsCounter - 1];
            for (int i = 0; i < otherCount && i < _christmasGraphicsDrawer.DoorsCounter - 1; i++)
            {
                _christmasGraphicsDrawer.BonusWinArray[i] = UserData.TotalBet * result["data"]["other"][i].AsInt;
            }

            for (int i = otherCount; i < _christmasGraphicsDrawer.DoorsCounter - 1; i++)
            {
                _christmasGraphicsDrawer.BonusWinArray[i] = UserData.TotalBet * result["data"]["other"][otherCount - 1].AsInt;
            }
            DebugConsole.LogError("Size = " + (_christmasGraphicsDrawer.DoorsCounter - 1));
        }

        // Builds a string of the values, each followed by two spaces, for the log.
        var str = _christmasGraphicsDrawer.BonusWinArray.Aggregate(string.Empty, (current, val) => current + (val + "  "));
        DebugConsole.LogError("Other = " + str);
    }
}
