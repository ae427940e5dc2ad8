using System;
using TorbeRo.Base;

/// <summary>
/// The plan runner's log: every name below writes at the level it stands for (debug, info, warning,
/// error, fatal) into the logger's file.
/// </summary>
public static class Log2
{
    /// <summary>
    /// Every entry point below writes through this one logger, named "PlanRunner".
    /// </summary>
    private static readonly TordaFenLogger Log = TordaFenLogger.GetLogger("PlanRunner");

    // debug
    public static bool IsDebugEnabled() { return Log.IsDebugEnabled; }
    /// <summary>
    /// A call with a message and a single Exception binds to the exception overload. The exception
    /// is then logged as an exception rather than formatted into the text.
    /// </summary>
    public static void Debug(string format, params object[] args) { Log.DebugFormat(format, args); }
    public static void Debug(string message, Exception e) { Log.Debug(message, e); }

    // info
    public static void Info(object message) { Log.Info(message); }
    public static void Info(string format, params object[] args) { Log.InfoFormat(format, args); }
    public static void Info(object message, Exception e) { Log.Info(message, e); }
    public static void Info(string message, Exception e) { Log.Info(message, e); }
    /// <summary>
    /// These aliases log at info level, DbgDumpToInfo included, not at debug.
    /// </summary>
    public static void Write(string format, params object[] args) { Info(format, args); }
    public static void Write(string message, Exception e) { Info(message, e); }
    public static void WriteLine(string message) { Info(message); }
    public static void ExecutionDump(string format, params object[] args) { Info(format, args); }
    public static void ExecutionDump(string message, Exception e) { Info(message, e); }
    public static void DbgDumpToInfo(string message) { Info(message); }

    // warning
    public static void Warning(object message) { Log.Warn(message); }
    public static void Warning(string format, params object[] args) { Log.WarnFormat(format, args); }
    public static void Warning(string message, Exception e) { Log.Warn(message, e); }
    public static void Warning(object message, Exception e) { Log.Warn(message, e); }
    /// <summary>
    /// Warning level, the same as Warning.
    /// </summary>
    public static void WriteWarning(string format, params object[] args) { Warning(format, args); }

    // error
    public static void Error(object message) { Log.Error(message); }
    public static void Error(string format, params object[] args) { Log.ErrorFormat(format, args); }
    public static void Error(object message, Exception e) { Log.Error(message, e); }
    public static void Error(string message, Exception e) { Log.Error(message, e); }
    public static void WriteError(string format, params object[] args) { Error(format, args); }
    public static void WriteError(string message, Exception e) { Error(message, e); }
    /// <summary>
    /// User errors and LogError go to the error level, like every other error alias.
    /// </summary>
    public static void WriteUserError(string format, params object[] args) { Error(format, args); }
    public static void WriteUserError(string message, Exception e) { Error(message, e); }
    public static void LogError(string message) { Error(message); }
    public static void LogError(string message, Exception e) { Error(message, e); }

    // fatal
    public static void Fatal(string message) { Log.Fatal(message); }
    public static void Fatal(string format, params object[] args) { Log.FatalFormat(format, args); }
    public static void Fatal(string message, Exception e) { Log.Fatal(message, e); }
    public static void LogFatalError(string message) { Fatal(message); }
    public static void LogFatalError(string message, Exception e) { Fatal(message, e); }
    /// <summary>
    /// The same text goes to the log and, if toConsole, to standard output, with the detail
    /// appended after one space. A null detail leaves a trailing space.
    /// </summary>
    public static void LogFatalError(string message, object detail, bool toConsole)
    {
        Fatal(message + " " + detail);
        if (toConsole)
        {
            Console.WriteLine(message + " " + detail);
        }
    }
}
