using System;
using System.Collections.Generic;

/// <summary>
/// Base of the commands: the help names, the quiet option and the output it silences, and the
/// options that name a storage account.
/// </summary>
public class ConsoleOutput
{
    public const string HelpLongName = "help";
    public const string HelpShortName = "h";
    public const string QuestionMarkCommand = "?";
    public const string QuestionMarkCommandMs = "/?";

    protected static CommandOption accountNameParameter;
    protected static CommandOption accountIdParameter;
    private static CommandOption quietOption;

    public static CommandOption CreateQuietOption()
    {
        quietOption = new CommandOption("quiet", "Print errors only", true);
        return quietOption;
    }

    public static CommandOption CreateOutputOption()
    {
        return CreateQuietOption();
    }

    public static bool IsQuiet()
    {
        return quietOption != null && quietOption.Exist;
    }

    public static void Write(string text)
    {
        if (!IsQuiet())
        {
            Console.Write(text);
        }
    }

    /// <summary>
    /// Prints the text, formatted with the arguments if any are given.
    /// </summary>
    public static void WriteLine(string format, params object[] args)
    {
        if (!IsQuiet())
        {
            Console.WriteLine(args.Length == 0 ? format : string.Format(format, args));
        }
    }

    public static void WriteAll(string format, params object[] args)
    {
        WriteLine(format, args);
    }

    /// <summary>
    /// The options that choose a storage account by name or by ID.
    /// </summary>
    public static IEnumerable<CommandOption> GetAddConnectionParameters()
    {
        accountNameParameter = new CommandOption("aname", "Name of the storage account");
        accountIdParameter = new CommandOption("aid", "ID of the storage account");
        return new CommandOption[] { accountNameParameter, accountIdParameter };
    }
}
