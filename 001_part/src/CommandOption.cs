using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One option (or command name) of a command line, and what the last parse found for it. An option
/// is given as -name or /name (or an alias); a positional name also matches as a bare word. An
/// option takes the next argument as its value unless it is a switch; given again, it gathers more
/// values. With a list of allowed values (e.g. "yes|no"), a value is taken in the list's spelling.
/// </summary>
public class CommandOption
{
    private readonly string name;
    private readonly List<string> alias = new List<string>();
    private readonly List<string> positionalNames = new List<string>();
    private readonly List<string> values = new List<string>();
    private bool exist;

    public CommandOption(string name, string description)
    {
        this.name = name;
        Description = description;
        IsValueRequired = true;
    }

    public CommandOption(string name, string description, string allowedValues)
        : this(name, description)
    {
        AllowedValues = allowedValues.Split('|');
    }

    public CommandOption(string name, string description, bool isSwitch)
        : this(name, description)
    {
        IsValueRequired = !isSwitch;
    }

    public string Description { get; private set; }

    public string[] AllowedValues { get; private set; }

    public bool Visible { get; private set; } = true;

    public bool IsValueRequired { get; set; }

    /// <summary>
    /// The option may be given without its value.
    /// </summary>
    public bool IsAllowEmptyParameter { get; set; }

    public List<string> Alias
    {
        get { return alias; }
    }

    public List<string> Aliases()
    {
        return alias;
    }

    public List<string> PositionalNames
    {
        get { return positionalNames; }
    }

    public string Name()
    {
        return name;
    }

    public void SetVisible(bool visible)
    {
        Visible = visible;
    }

    /// <summary>
    /// Whether the option was given.
    /// </summary>
    public bool Exist
    {
        get { return exist; }
    }

    public bool IsSet()
    {
        return exist;
    }

    public bool IsValid()
    {
        return exist;
    }

    /// <summary>
    /// Whether the value is one of the allowed values (any value when no list is set).
    /// </summary>
    public bool IsValid(bool checkValue)
    {
        return exist && (!checkValue || AllowedValues == null || Array.IndexOf(AllowedValues, Value) >= 0);
    }

    /// <summary>
    /// The first value given, or null.
    /// </summary>
    public string Value
    {
        get { return values.Count > 0 ? values[0] : null; }
    }

    public List<string> Values
    {
        get { return values; }
    }

    public bool HasValue
    {
        get { return !string.IsNullOrEmpty(Value); }
    }

    public int IntValue
    {
        get { return int.Parse(Value, CultureInfo.CurrentCulture); }
    }

    /// <summary>
    /// yes/true/1 are true; for a switch, whether it was given.
    /// </summary>
    public bool BoolValue
    {
        get
        {
            if (!IsValueRequired && !HasValue)
            {
                return exist;
            }
            string v = (Value ?? string.Empty).Trim().ToLowerInvariant();
            return v == "yes" || v == "true" || v == "1";
        }
    }

    /// <summary>
    /// The value as a date and time (a time alone is today at that time); MinValue when none is given.
    /// </summary>
    public DateTime DateTimeValue
    {
        get { return HasValue ? DateTime.Parse(Value, CultureInfo.CurrentCulture) : DateTime.MinValue; }
    }

    /// <summary>
    /// Whether the text names this option: its name, an alias or a positional name, with or
    /// without a leading - or /, in any case.
    /// </summary>
    public bool Matches(string text)
    {
        string token = Normalize(text);
        if (token.Length == 0)
        {
            return false;
        }
        foreach (string n in AllNames())
        {
            if (string.Equals(Normalize(n), token, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        return false;
    }

    internal bool MatchesBareWord(string text)
    {
        return positionalNames.Exists(n => string.Equals(n, text, StringComparison.OrdinalIgnoreCase));
    }

    internal void Reset()
    {
        exist = false;
        values.Clear();
    }

    internal void SetGiven()
    {
        exist = true;
    }

    internal void AddValue(string value)
    {
        if (AllowedValues != null)
        {
            foreach (string allowed in AllowedValues)
            {
                if (string.Equals(allowed, value, StringComparison.OrdinalIgnoreCase))
                {
                    value = allowed;
                }
            }
        }
        values.Add(value);
    }

    internal IEnumerable<string> AllNames()
    {
        yield return name;
        foreach (string a in alias)
        {
            yield return a;
        }
        foreach (string p in positionalNames)
        {
            yield return p;
        }
    }

    internal static string Normalize(string text)
    {
        return (text ?? string.Empty).TrimStart('-', '/');
    }
}
