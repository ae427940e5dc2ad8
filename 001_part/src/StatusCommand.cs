/// <summary>
/// The status command: HelpCommand answers it with the licence state and the command list.
/// </summary>
public static class StatusCommand
{
    public static CommandOption CreateStatusOption()
    {
        return new CommandOption("status", "Show the licence state and the commands");
    }
}
