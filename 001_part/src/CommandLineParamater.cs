/// <summary>
/// A parameter name known to every command.
/// </summary>
public class CommandLineParamater
{
    public static readonly CommandLineParamater HelpCommand = new CommandLineParamater(ConsoleOutput.HelpLongName);

    public CommandLineParamater(string longName)
    {
        LongName = longName;
    }

    public string LongName { get; private set; }
}
