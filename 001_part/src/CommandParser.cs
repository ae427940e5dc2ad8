using System;
using System.Collections.Generic;
using System.Text;
using TorbeRo.Backup.CommandLine.Properties;

/// <summary>
/// The options of one command, the parse of its arguments and its help text. Words that are no
/// option are left to the command. In strict mode (the default) an unknown -option or a missing
/// value is reported and counted in ErrorCount.
/// </summary>
public class CommandParser
{
    private readonly List<CommandOption> options = new List<CommandOption>();
    private readonly List<KeyValue> examples = new List<KeyValue>();
    private string usage = string.Empty;
    private bool strict = true;

    public int ErrorCount { get; private set; }

    public string Description
    {
        set { usage = value; }
    }

    public string Name
    {
        set { usage = value; }
    }

    public void SetUsage(string text)
    {
        usage = text;
    }

    public List<KeyValue> Examples
    {
        get { return examples; }
    }

    public void SetStrict(bool value)
    {
        strict = value;
    }

    /// <summary>
    /// Kept for the callers; settings are read from the command line only.
    /// </summary>
    public bool LoadCommandSettingsFromFile { get; set; } = true;

    /// <summary>
    /// Empty arguments ("") are skipped when true.
    /// </summary>
    public bool IgnorEmptyParameters { get; set; } = true;

    /// <summary>
    /// Adds the option; an option of the same name already here is replaced in its place.
    /// </summary>
    public void Add(CommandOption option)
    {
        // Replacing in place keeps the option's position in the help text and in FindOption's
        // search order.
        int index = options.FindIndex(o => o.Name() == option.Name());
        if (index >= 0)
        {
            options[index] = option;
        }
        else
        {
            options.Add(option);
        }
    }

    public void Add(IEnumerable<CommandOption> list)
    {
        foreach (CommandOption option in list)
        {
            Add(option);
        }
    }

    /// <summary>
    /// Inserts without the name check, so two options of one name can coexist; FindOption then
    /// returns the first one in list order.
    /// </summary>
    public void Add(int index, CommandOption option)
    {
        options.Insert(index, option);
    }

    public void AddOption(CommandOption option)
    {
        Add(option);
    }

    public void Insert(int index, CommandOption option)
    {
        Add(index, option);
    }

    public void Remove(CommandOption option)
    {
        options.Remove(option);
    }

    public int IndexOf(CommandOption option)
    {
        return options.IndexOf(option);
    }

    public bool HasOption(string text)
    {
        return FindOption(text) != null;
    }

    public CommandOption FindOption(string text)
    {
        return options.Find(o => o.Matches(text));
    }

    public void Parse(string[] args)
    {
        // ErrorCount and every option are reset first, so nothing from an earlier parse carries
        // over.
        ErrorCount = 0;
        foreach (CommandOption option in options)
        {
            option.Reset();
        }
        for (int i = 0; i < args.Length; i++)
        {
            string arg = args[i];
            if (arg.Length == 0 && IgnorEmptyParameters)
            {
                continue;
            }
            CommandOption option = FindToken(arg);
            if (option == null)
            {
                // A bare word that no option claims is left to the command without error. Only an
                // unknown word starting with '-' or '/' is reported, and only in strict mode.
                if (strict && IsOptionToken(arg))
                {
                    ReportError(Resources.strUnexpectedArgument, arg);
                }
                continue;
            }
            option.SetGiven();
            if (!option.IsValueRequired)
            {
                continue;
            }
            // The next argument becomes the value unless it is a known option. For example, "-name
            // -x" with no option "-x" gives name the value "-x".
            if (i + 1 < args.Length && !(IsOptionToken(args[i + 1]) && FindToken(args[i + 1]) != null))
            {
                option.AddValue(args[++i]);
            }
            else if (strict && !option.IsAllowEmptyParameter && !option.Matches(ConsoleOutput.HelpLongName))
            {
                ReportError(AppStrings.Messages.OptionValueRequiredFormat(), option.Name());
            }
        }
    }

    public string GetHelpText()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine(usage);
        text.AppendLine();
        foreach (CommandOption option in options)
        {
            if (!option.Visible)
            {
                continue;
            }
            string names = string.Join(", ", new List<string>(option.AllNames()).ToArray());
            if (option.AllowedValues != null)
            {
                names += " <" + string.Join("|", option.AllowedValues) + ">";
            }
            // Names are padded to 28 columns; a longer name list pushes its description to the
            // right.
            text.AppendLine(string.Format("  {0,-28} {1}", names, option.Description));
        }
        foreach (KeyValue example in examples)
        {
            text.AppendLine();
            text.AppendLine("  " + example.Key);
            text.AppendLine("      " + example.Value);
        }
        return text.ToString();
    }

    public string GetHelp()
    {
        return GetHelpText();
    }

    private static bool IsOptionToken(string arg)
    {
        // '/' starts an option too, so in strict mode an unknown word beginning with '/' is
        // reported.
        return arg.StartsWith("-") || arg.StartsWith("/");
    }

    private CommandOption FindToken(string arg)
    {
        if (IsOptionToken(arg))
        {
            return FindOption(arg);
        }
        // A word without '-' or '/' can still select an option by its bare word.
        return options.Find(o => o.MatchesBareWord(arg));
    }

    private void ReportError(string format, string arg)
    {
        ErrorCount++;
        Console.WriteLine(format, arg);
    }
}
