/// <summary>
/// HelpCommand's name for the backup command. The backup command itself (BackupCommand2) needs the
/// storage session classes that are not written yet; until they are, this class gives HelpCommand
/// the command's option and reports that the command cannot run. Once BackupCommand2 compiles,
/// HelpCommand's two calls are to point at BackupCommand2 and this file goes.
/// </summary>
public static class BackupCommand
{
    public static CommandOption CreateBackupOption()
    {
        return new CommandOption(AppStrings.Messages.BackupCommandName(), AppStrings.Messages.BackupCommandDescription());
    }

    public static void Run(bool wait, string[] args)
    {
        ConsoleOutput2.WriteError("The backup command is not available in this build yet.", new string[0]);
    }
}
