/// <summary>
/// Static analytics entry points that gameplay and login code call with event details such as
/// level, coins, bets, slot ids and purchase data. Every method body is empty, so each call returns
/// at once. A call never throws, stores nothing, sends nothing and touches no shared state. Callers
/// therefore need no setup or call order, and any argument values, null strings or zero counts
/// included, have no effect on the outcome.
/// </summary>
public static class UnityAnalytics
{
    public static void Transaction(string productId, decimal price, string currency, string receipt, string sig)
    {
        string reciept = string.Empty;
    }

    public static void SetUserInfo(string id)
    {
    }

    public static void FirstActionEvent(string eventname)
    {
    }

    public static void SlotEnter(int slotid, string slotname, bool isfree = true)
    {
    }

    public static void LevelReachedEvent(int BoostersUsedTotal, int LevelReachedTime, double CurrencySpentTotal, int SpinsTotal, int BonusCoinsEarned, int level)
    {
    }

    public static void LoadBankEvent(int level, int coinsLeft, int boostersLeft, int nextLevelP)
    {
    }

    public static void PurchaseTryEvent(int level, int coinsLeft, int boostersLeft, int purchaseID, int totalPurchases, int nextLevelP)
    {
    }

    public static void PurchaseOkEvent(int level, int coinsLeft, int boostersLeft, int purchaseID, int totalPurchases, double priceUSD)
    {
    }

    public static void SlotClosedEvent(int level, int coinsLeft, int boostersLeft, int nextLevelP, int slotCount, int bgCount, int scatterCount)
    {
    }

    public static void SpinEvent(string eventname, int bet, int lines, int totalBet, int win, int coinsLeft, bool isBooster, bool isBonusGame, bool isScatter)
    {
    }

    public static void BoosterUsedEvent(string boosterType, int level, int coinsLeft, int boostersUsedTotal, int win, int nextLevelP)
    {
    }

    public static void SplitAssignedOnceEvent(int splitid)
    {
    }

    public static void NotEnoughCoinsEvent(int level, int eventTriggeredOnThisLevel, int eventsTotal)
    {
    }

    public static void BonusGameStartEvent(int slotId, int level, int spinsMade)
    {
    }

    public static void BonusGameEndEvent(int slotId, int level, int result)
    {
    }

    public static void FreeSpinsEvent(string eventname, int slotId, int level, int spinsMadeThisStage, int spinsTotal)
    {
    }

    public static void BigWinEvent(int slotId, int level, int spinsMadeThisStage, int spinsTotal)
    {
    }

    public static void NewLevelOpenPopup(string eventname, int slotId, bool lastSpin)
    {
    }

    public static void WheelOfFortuneEvent(string eventname, int level, int coinsLeft)
    {
    }

    public static void InviteSentEvent(string eventname, int level, int friendsTotal, int invitesCount)
    {
    }

    public static void GetPeriodicBonusEvent(int level, int collected, int delay)
    {
    }

    public static void OptionsShowEvent(int level)
    {
    }

    public static void OptionsLeaveEvent(int level, bool rated, int soundstate, int pushstate)
    {
    }

    public static void AchivShowEvent(int level)
    {
    }

    public static void RiskGameBeginEvent(int level, int slotid, int coinsLeft, int winAmount, int doubles)
    {
    }

    public static void TrackOpenSlotPopup(string action)
    {
    }
    
    public static void GenericEvent(string eventname)
    {
    }
}
