/*
 * Wraps one named logger in static helpers, so command code logs at debug, notice, info, warn,
 * error and fatal levels without holding its own logger. Each method forwards its arguments to the
 * matching level call on Logger, and the Is*Enabled properties expose that logger's level
 * switches. Within a level the helpers differ only in argument shape: a plain message, a message
 * with an exception, a format with arguments, or a format with an IFormatProvider.
 */
using System;
using TorbeRo.Base;

internal static class Log
{
	/// <summary>
	/// Created once during type initialization from the logger name in AppStrings, and shared by
	/// every helper.
	/// </summary>
	public static readonly TordaFenLogger Logger = TordaFenLogger.GetLogger(AppStrings.Messages.LoggerName());

	public static void Debug3(object message)
	{
		Logger.Debug(message);
	}

	/// <summary>
	/// Overloads taking an Exception pass it to the logger as the second argument, alongside the
	/// message.
	/// </summary>
	public static void Debug2(object message, Exception exception)
	{
		Logger.Debug(message, exception);
	}

	/// <summary>
	/// Format helpers pass the format string and arguments through unformatted, leaving the
	/// formatting to the logger.
	/// </summary>
	public static void DebugFormat2(string format, params object[] args)
	{
		Logger.DebugFormat(format, args);
	}

	public static void DebugFormat5(string format, object arg0)
	{
		Logger.DebugFormat(format, arg0);
	}

	public static void DebugFormat4(string format, object arg0, object arg1)
	{
		Logger.DebugFormat(format, arg0, arg1);
	}

	public static void DebugFormat3(string format, object arg0, object arg1, object arg2)
	{
		Logger.DebugFormat(format, arg0, arg1, arg2);
	}

	/// <summary>
	/// The IFormatProvider overloads let callers choose the culture used for formatting.
	/// </summary>
	public static void DebugFormat6(IFormatProvider provider, string format, params object[] args)
	{
		Logger.DebugFormat(provider, format, args);
	}

	/// <summary>
	/// Sends the message as a format string with an empty argument array.
	/// </summary>
	public static void Notice2(string message)
	{
		Logger.Notice(message, new object[0]);
	}

	/// <summary>
	/// Formatted notices also go through Notice, since no separate notice-format call is used.
	/// </summary>
	public static void NoticeFormat(string format, params object[] args)
	{
		Logger.Notice(format, args);
	}

	public static void Info3(object message)
	{
		Logger.Info(message);
	}

	public static void Info2(object message, Exception exception)
	{
		Logger.Info(message, exception);
	}

	public static void InfoFormat6(string format, params object[] args)
	{
		Logger.InfoFormat(format, args);
	}

	public static void InfoFormat4(string format, object arg0)
	{
		Logger.InfoFormat(format, arg0);
	}

	public static void InfoFormat3(string format, object arg0, object arg1)
	{
		Logger.InfoFormat(format, arg0, arg1);
	}

	public static void InfoFormat2(string format, object arg0, object arg1, object arg2)
	{
		Logger.InfoFormat(format, arg0, arg1, arg2);
	}

	public static void InfoFormat5(IFormatProvider provider, string format, params object[] args)
	{
		Logger.InfoFormat(provider, format, args);
	}

	public static void Warn3(object message)
	{
		Logger.Warn(message);
	}

	public static void Warn2(object message, Exception exception)
	{
		Logger.Warn(message, exception);
	}

	public static void WarnFormat2(string format, params object[] args)
	{
		Logger.WarnFormat(format, args);
	}

	public static void WarnFormat5(string format, object arg0)
	{
		Logger.WarnFormat(format, arg0);
	}

	public static void WarnFormat4(string format, object arg0, object arg1)
	{
		Logger.WarnFormat(format, arg0, arg1);
	}

	public static void WarnFormat3(string format, object arg0, object arg1, object arg2)
	{
		Logger.WarnFormat(format, arg0, arg1, arg2);
	}

	public static void WarnFormat6(IFormatProvider provider, string format, params object[] args)
	{
		Logger.WarnFormat(provider, format, args);
	}

	/// <summary>
	/// HelpCommand and LicenseCommand use Error3 for plain error messages and invalid dates, and
	/// ConsoleOutput2 routes its console errors through ErrorFormat6.
	/// </summary>
	public static void Error3(object message)
	{
		Logger.Error(message);
	}

	public static void Error2(object message, Exception exception)
	{
		// Records a failure together with its exception, as LaunchCommand does when starting the
		// installer fails.
		Logger.Error(message, exception);
	}

	public static void ErrorFormat6(string format, params object[] args)
	{
		Logger.ErrorFormat(format, args);
	}

	public static void ErrorFormat4(string format, object arg0)
	{
		Logger.ErrorFormat(format, arg0);
	}

	public static void ErrorFormat3(string format, object arg0, object arg1)
	{
		Logger.ErrorFormat(format, arg0, arg1);
	}

	public static void ErrorFormat2(string format, object arg0, object arg1, object arg2)
	{
		Logger.ErrorFormat(format, arg0, arg1, arg2);
	}

	public static void ErrorFormat5(IFormatProvider provider, string format, params object[] args)
	{
		Logger.ErrorFormat(provider, format, args);
	}

	public static void Fatal3(object message)
	{
		Logger.Fatal(message);
	}

	public static void Fatal2(object message, Exception exception)
	{
		Logger.Fatal(message, exception);
	}

	public static void FatalFormat2(string format, params object[] args)
	{
		Logger.FatalFormat(format, args);
	}

	public static void FatalFormat5(string format, object arg0)
	{
		Logger.FatalFormat(format, arg0);
	}

	public static void FatalFormat4(string format, object arg0, object arg1)
	{
		Logger.FatalFormat(format, arg0, arg1);
	}

	public static void FatalFormat3(string format, object arg0, object arg1, object arg2)
	{
		Logger.FatalFormat(format, arg0, arg1, arg2);
	}

	public static void FatalFormat6(IFormatProvider provider, string format, params object[] args)
	{
		Logger.FatalFormat(provider, format, args);
	}

	/// <summary>
	/// Lets callers check a level before building a costly message.
	/// </summary>
	public static bool IsDebugEnabled
	{
		get { return Logger.IsDebugEnabled; }
	}

	public static bool IsInfoEnabled
	{
		get { return Logger.IsInfoEnabled; }
	}

	public static bool IsWarnEnabled
	{
		get { return Logger.IsWarnEnabled; }
	}

	public static bool IsErrorEnabled
	{
		get { return Logger.IsErrorEnabled; }
	}

	public static bool IsFatalEnabled
	{
		get { return Logger.IsFatalEnabled; }
	}
}
