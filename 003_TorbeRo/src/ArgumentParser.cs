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

    private CommandOption Find(string arg)
    {
        return options.Find(o => o.Matches(arg));
    }

    public void Parse(string[] args)
    {
        for (int i = 0; args != null && i < args.Length; i++)
        {
            CommandOption option = Find(args[i]);
            if (option != null)
            {
                // Each parameter takes the next argument, unless that is a switch itself.
                int first = i + 1;
                while (i + 1 < args.Length && i + 1 - first < option.GetParameters().Count && Find(args[i + 1]) == null)
                {
                    i++;
                }
                option.Enable(new List<string>(args).GetRange(first, i + 1 - first));
            }
        }
    }
}
