using System.Collections.Generic;

/// <summary>
/// The console's command-line switches: switches without values and options with values. An
/// argument that names none of them is left alone (it is for the plan wizard).
/// </summary>
public class ArgumentParser
{
    private readonly List<CommandOption> options = new List<CommandOption>();

    public void AddSwitch(string name)
    {
        options.Add(new CommandOption(name, name));
    }

    public void AddOption(CommandOption option)
    {
        options.Add(option);
    }

    public void Parse(string[] args)
    {
        for (int i = 0; args != null && i < args.Length; i++)
        {
            CommandOption option = options.Find(o => o.Matches(args[i]));
            if (option != null)
            {
                i += option.Take(args, i);
            }
        }
    }
}
