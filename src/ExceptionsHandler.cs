/// <summary>
///     Exception handler class.
///     With its using we can produce errors with specified header.
/// </summary>
public static class ExceptionsHandler
{
    #region Static fields.

    /// <summary>
    ///     Server errors list.
    /// </summary>
    public static readonly string[] ServerErrors =
    {
        // General description of server errors.
        "Internal server error 500",
        "Page not found exception 404",
        "Unauthorized exception"
    };

    #endregion

    #region Static methods.

    /// <summary>
    ///     Handles internal server error.
    /// </summary>
    public static void InernalServerError()
    {
    }

    /// <summary>
    ///     Handles page not found error.
    /// </summary>
    public static void PageNotFoundException()
    {
    }

    /// <summary>
    ///     Handles unauthorized request error.
    /// </summary>
    public static void UnauthorizedRequestExcepton()
    {
    }

    /// <summary>
    ///     Logs bonus game error.
    /// </summary>
    /// <param name="slotName">Current slot name.</param>
    /// <param name="stage">Current bonus stage.</param>
    public static void BonusGameException(string slotName, int stage)
    {
        DebugConsole.LogError(string.Format("Error in bonus game {0}  {1} level.", stage, slotName));
    }

    /// <summary>
    ///     Logs christmas slot special mechanic error.
    /// </summary>
    public static void ChristmasSlotBonusGameException()
    {
        DebugConsole.LogError("Error in christmas special mechanic");
    }

    /// <summary>
    ///     Logs preloader error.
    /// </summary>
    /// <param name="slotName">Current slot name.</param>
    public static void PreloaderException(string slotName)
    {
        DebugConsole.LogError("Error in preloader when downloading slot " + slotName);
    }

    /// <summary>
    ///     Logs lobby level loader error.
    /// </summary>
    /// <param name="slotName">Current slot name.</param>
    public static void LobbyLevelLoaderException(string slotName)
    {
        DebugConsole.LogError("Error in lobby when downloading slot " + slotName);
    }

    /// <summary>
    ///     Logs spin result error.
    /// </summary>
    /// <param name="slotName">Current slot name.</param>
    public static void SpinResultException(string slotName)
    {
        DebugConsole.LogError("Error in spin result in " + slotName + " level");
    }

    /// <summary>
    ///     Logs booster result error.
    /// </summary>
    /// <param name="slotName">Current slot name.</param>
    public static void BoosterResultException(string slotName)
    {
        DebugConsole.LogError("Error booster result in " + slotName + " level");
    }

    /// <summary>
    ///     Logs risk game error.
    /// </summary>
    public static void RiskGameException()
    {
        DebugConsole.LogError("Error in risk game");
    }

    /// <summary>
    ///     Logs gifts error.
    /// </summary>
    public static void GiftException()
    {
        DebugConsole.LogError("Error in gifts");
    }

    public static void GetAchievementsClick()
    {
        DebugConsole.LogError("Error in achievements");
    }

    public static void GetOffersHandler()
    {
        DebugConsole.LogError("Error in offers");
    }

    public static void ChangeStageException(int stage)
    {
        DebugConsole.LogError("Error when stage changing");
    }

    /// <summary>
    ///     Logs global timer error.
    /// </summary>
    public static void GlobalTimerException()
    {
        DebugConsole.LogError("Error in global timer");
    }

    /// <summary>
    ///     Logs user status error.
    /// </summary>
    public static void UserStatusException()
    {
       DebugConsole.LogError("Error when get user status");
    }

    /// <summary>
    ///     Logs facebook invoice error.
    /// </summary>
    public static void FacebookInvoiceException()
    {
        DebugConsole.LogError("Error when facebook invoice");
    }

    /// <summary>
    ///     Logs push message error.
    /// </summary>
    public static void SlotPushMessage()
    {
        DebugConsole.LogError("Error when push message");
    }

    #endregion
}
