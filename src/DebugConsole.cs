using System;

/// <summary>
///     Custom debug logger whose output is disabled.
/// </summary>
public static class DebugConsole
{
    #region Static methods.

    /// <summary>
    ///     Logs specified message in editor, if enabled.
    /// </summary>
    /// <param name="message">The message.</param>
    public static void Log(object message)
    {
    }

    public static void Log(object message, string color)
    {
    }

    /// <summary>
    ///     Logs the warning. Prefer exceptions against warnings!
    /// </summary>
    /// <param name="message">The message.</param>
    public static void LogWarning(object message)
    {
    }

    /// <summary>
    ///     Logs the error.
    /// </summary>
    /// <param name="message">The message.</param>
    public static void LogError(object message)
    {
    }

    /// <summary>
    ///  Logs the exception.
    /// </summary>
    /// <param name="message">The message.</param>
    public static void LogException(Exception message)
    {
    }

    #endregion    
}
