using System;
using TorbeRo.Base;

/// <summary>
/// The plan runner's log: every name below writes at the level it stands for (debug, info, warning,
/// error, fatal) into the logger's file.
/// </summary>
public static class Log2
{
    private static readonly TordaFenLogger Log = TordaFenLogger.GetLogger("PlanRunner");

    // debug
    public static bool A() { return Log.IsDebugEnabled; }
    public static bool IsDebugEnabled() { return A(); }
    public static void A(string format, params object[] args) { Log.DebugFormat(format, args); }
    public static void Debug(string format, params object[] args) { A(format, args); }
    public static void Debug(string message, Exception e) { Log.Debug(message, e); }

    // info
    public static void a(object message) { Log.Info(message); }
    public static void a(string format, params object[] args) { Log.InfoFormat(format, args); }
    public static void a(object message, Exception e) { Log.Info(message, e); }
    public static void a(string message, Exception e) { Log.Info(message, e); }
    public static void Info(string format, params object[] args) { a(format, args); }
    public static void Info(string message, Exception e) { a(message, e); }
    public static void Write(string format, params object[] args) { a(format, args); }
    public static void Write(string message, Exception e) { a(message, e); }
    public static void WriteLine(string message) { a(message); }
    public static void ExecutionDump(string format, params object[] args) { a(format, args); }
    public static void ExecutionDump(string message, Exception e) { a(message, e); }
    public static void DbgDumpToInfo(string message) { a(message); }

    // warning
    public static void B(object message) { Log.Warn(message); }
    public static void B(string format, params object[] args) { Log.WarnFormat(format, args); }
    public static void B(string message, Exception e) { Log.Warn(message, e); }
    public static void B(object message, Exception e) { Log.Warn(message, e); }
    public static void Warning(string format, params object[] args) { B(format, args); }
    public static void WriteWarning(string format, params object[] args) { B(format, args); }

    // error
    public static void b(object message) { Log.Error(message); }
    public static void b(string format, params object[] args) { Log.ErrorFormat(format, args); }
    public static void b(object message, Exception e) { Log.Error(message, e); }
    public static void b(string message, Exception e) { Log.Error(message, e); }
    public static void Error(string format, params object[] args) { b(format, args); }
    public static void Error(string message, Exception e) { b(message, e); }
    public static void WriteError(string format, params object[] args) { b(format, args); }
    public static void WriteError(string message, Exception e) { b(message, e); }
    public static void WriteUserError(string format, params object[] args) { b(format, args); }
    public static void WriteUserError(string message, Exception e) { b(message, e); }
    public static void LogError(string message) { b(message); }
    public static void LogError(string message, Exception e) { b(message, e); }

    // fatal
    public static void C(string message) { Log.Fatal(message); }
    public static void C(string format, params object[] args) { Log.FatalFormat(format, args); }
    public static void C(string message, Exception e) { Log.Fatal(message, e); }
    public static void LogFatalError(string message) { C(message); }
    public static void LogFatalError(string message, Exception e) { C(message, e); }
    public static void LogFatalError(string message, object detail, bool toConsole)
    {
        C(message + " " + detail);
        if (toConsole)
        {
            Console.WriteLine(message + " " + detail);
        }
    }
}
