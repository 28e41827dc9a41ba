/*
 * Runs slot 6: it parses spin responses with the NFL parser and publishes them as
 * GameManager.CurrentSpinResult. It then hands the single result to the current spin event, with
 * intrigue settings when CheckIntrigueCondition holds.
 */
using UnityEngine;

using SimpleJSON;

public class NFLSlot : SlotBase
{
    public NFLSlot()
    {

    }

    public override void Start()
    {
        base.Start();
        SlotManager.CurrentSlot = 6;
        DebugConsole.Log("My uID:" + UserData.Uid);
    }

    public override void ParseSpinResult(JSONNode requestResult)
    {
        SpinResult.ParseNFL(requestResult);

        GameManager.CurrentSpinResult = SpinResult;
    }

    public override void SpinLogic()
    {
        bool intrigue = CheckIntrigueCondition(SpinResult.rails);
        if (intrigue)
        {
            CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, GraphicsDrawerBase.IntrigueTime, ReelWithBonusOrScatter, IsAdditionalIntriguePresent);
        }
        else
        {
            CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails);
        }
    }
}
