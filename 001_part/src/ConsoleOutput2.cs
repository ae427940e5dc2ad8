/*
 * Writes error-prefixed text to both the log and the console; WriteError also increments the
 * shared ErrorCount counter.
 */
using System;

public static class ConsoleOutput2
{
	public static int ErrorCount;

	public static void WriteError(string format, params string[] args)
	{
		WriteMessage(format, args);
		ErrorCount++;
	}

	public static void WriteMessage(string format, params string[] args)
	{
		string text = AppStrings.Messages.ErrorPrefix() + string.Format(format, args);
		Log.ErrorFormat6(text);
		Console.WriteLine(text);
	}
}
