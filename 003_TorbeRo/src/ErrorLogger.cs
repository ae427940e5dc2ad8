using System;
using TorbeRo.Base;

/// <summary>
/// The console's log (TordaFenLogger, the console log file).
/// </summary>
public static class ErrorLogger
{
    /// <summary>
    /// Every method in this class writes through this single logger, named "Console".
    /// </summary>
    private static readonly TordaFenLogger Logger = TordaFenLogger.GetLogger("Console");

    public static void Error(string message, Exception ex)
    {
        Logger.Error(message, ex);
    }

    /// <summary>
    /// This overload takes an Exception with a non-string message. Convert.ToString turns a null
    /// message into an empty string.
    /// </summary>
    public static void Error(object message, Exception ex)
    {
        Error(Convert.ToString(message), ex);
    }

    /// <summary>
    /// This overload logs no exception object, only the formatted text.
    /// </summary>
    public static void Error(string format, params object[] args)
    {
        Logger.ErrorFormat(format, args);
    }

    public static void Debug(string format, params object[] args)
    {
        Logger.DebugFormat(format, args);
    }

    public static void Warn(string message, Exception ex)
    {
        // Logs at warning level, with the exception folded into the text as "message: exception"
        // rather than passed as an exception.
        Logger.WarnFormat("{0}: {1}", message, ex);
    }

    /// <summary>
    /// Like LogError, Log, Write(string, Exception), WriteError, Add2 and WriteException, this just
    /// forwards to Error(string, Exception).
    /// </summary>
    public static void error(string message, Exception ex)
    {
        Error(message, ex);
    }

    public static void LogError(string message, Exception ex)
    {
        Error(message, ex);
    }

    public static void Log(string message, Exception ex)
    {
        Error(message, ex);
    }

    public static void Write(string message, Exception ex)
    {
        Error(message, ex);
    }

    // What the console's start writes.
    public static void WriteLine(string format, params object[] args)
    {
        Logger.InfoFormat(format, args);
    }

    public static void Write(string message)
    {
        Logger.Info(message);
    }

    // The plan wizards' names.
    public static void Error(string message)
    {
        Logger.Error(message);
    }

    /// <summary>
    /// ex must not be null, because its Message is read before anything is logged.
    /// </summary>
    public static void Error(Exception ex)
    {
        Logger.Error(ex.Message, ex);
    }

    public static void WriteError(string message, Exception ex)
    {
        Error(message, ex);
    }

    public static void Warning(string format, params object[] args)
    {
        Logger.WarnFormat(format, args);
    }

    /// <summary>
    /// Fatal level, unlike the other exception overloads, which log at Error level.
    /// </summary>
    public static void Critical(string message, Exception ex)
    {
        Logger.Fatal(message, ex);
    }

    /// <summary>
    /// A call with one string binds to Write(string), and a call with a string and an Exception
    /// binds to Write(string, Exception). Only other argument lists reach this overload.
    /// </summary>
    public static void Write(string format, params object[] args)
    {
        Logger.InfoFormat(format, args);
    }

    public static void Add2(string module, Exception ex)
    {
        Error(module, ex);
    }

    // File differences and the Glacier folder tree.

    public static void WriteException(string message, Exception ex)
    {
        Error(message, ex);
    }

    public static void ShowError(string title, Exception ex)
    {
        // Logs first, then shows a box owned by the main window until the user closes it.
        Error(title, ex);
        System.Windows.Forms.MessageBox.Show(ErrorReporter.MainWindow(), ex.Message, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
    }
}
