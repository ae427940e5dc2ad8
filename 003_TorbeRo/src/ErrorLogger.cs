using System;
using TorbeRo.Base;

/// <summary>
/// The console's log (TordaFenLogger, the console log file).
/// </summary>
public static class ErrorLogger
{
    private static readonly TordaFenLogger Log = TordaFenLogger.GetLogger("Console");

    public static void Error(string message, Exception ex)
    {
        Log.Error(message, ex);
    }

    public static void error(string message, Exception ex)
    {
        Error(message, ex);
    }

    public static void LogError(string message, Exception ex)
    {
        Error(message, ex);
    }

    public static void b(string format, string arg)
    {
        Log.WarnFormat(format, arg);
    }
}
