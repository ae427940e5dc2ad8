using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One switch of the console's command line (e.g. /stopservice, or its alias -stopservice), the
/// names of the values that follow it, and what the last parse found for it.
/// </summary>
public class CommandOption
{
    private readonly List<string> parameters = new List<string>();
    private readonly List<string> values = new List<string>();
    private bool enabled;

    public CommandOption(string name, string alias)
    {
        Name = name;
        Alias = alias;
    }

    public string Name { get; private set; }

    public string Alias { get; private set; }

    /// <summary>
    /// The names of the values the switch takes; each takes the next argument.
    /// </summary>
    public List<string> GetParameters()
    {
        return parameters;
    }

    public bool Matches(string arg)
    {
        return string.Equals(arg, Name, StringComparison.OrdinalIgnoreCase) || string.Equals(arg, Alias, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Marks the switch as given, with the values that followed it.
    /// </summary>
    public void Enable(IEnumerable<string> given)
    {
        enabled = true;
        values.AddRange(given);
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public bool HasValue()
    {
        return values.Count > 0;
    }

    /// <summary>
    /// The first value as a number (a window handle, a flag).
    /// </summary>
    public int GetIntValue()
    {
        return int.Parse(values[0], CultureInfo.InvariantCulture);
    }
}
