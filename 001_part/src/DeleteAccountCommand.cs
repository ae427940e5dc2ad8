/*
 * Deletes the cloud accounts named on the command line and saves the settings. After help
 * handling, every argument except the two help names is treated as an account display name. Each
 * name is processed on its own, so one failure does not stop the rest.
 */
using System;

using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.CommandLine.Properties;
using TorbeRo.Backup.Engine;

public static class DeleteAccountCommand
{
    public static CommandOption CreateDeleteAccountOption()
    {
        return new CommandOption(Resources.CommandName_Delete, Resources.DeleteAccount_GetParameter_Delete_account_command);
    }

    /// <summary>
    /// Starts processing Delete-Account command
    /// </summary>
    /// <param name="args">arguments of the program</param>
    public static void RunDeleteAccount(string[] args)
    {
        CommandParser parameters = new CommandParser();
        parameters.Description = Resources.strDeleteAccountCommandHelp;
        CommandOption account = new CommandOption(CommandLineParamater.HelpCommand.LongName, Resources.strAddAccountShowHelpParameterDescription);
        // The help option answers to these four positional names as well as its long name.
        account.PositionalNames.Add("?");
        account.PositionalNames.Add("h");
        account.PositionalNames.Add("help");
        account.PositionalNames.Add("-help");
        account.IsAllowEmptyParameter = true;
        parameters.Add(account);
        parameters.IgnorEmptyParameters = false;
        parameters.Parse(args);

        if (args.Length == 0 || account.Exist)
        {
            Console.Write(parameters.GetHelpText());
            return;
        }

        BaseConnection acc;
        foreach (string accName in args)
        {
            if (!accName.Equals(CommandLineParamater.HelpCommand.LongName) && !accName.Equals(Resources.ParameterName_PowerShellHelp))
            {
                try
                {
                    // Initialized inside the loop, so it runs once for each name processed.
                    EngineSettings.Instance.Proxer.Initialize();

                    acc = null;
                    foreach (BaseConnection connection in EngineSettings.Instance.Accounts)
                    {
                        // Names match exactly and case-sensitively, unlike the case-insensitive
                        // lookup in ConnectionResolver.
                        if (connection.DisplayName.Equals(accName))
                        {
                            acc = connection;
                            break;
                        }
                    }
                    if (acc == null)
                    {
                        ConsoleOutput2.WriteError(string.Format(Resources.EditAccount_Run_Account_not_found, accName), new string[0]);
                        // This continue jumps past the Save below, so a name not found causes no
                        // save, while a deletion or a caught exception is followed by one.
                        continue;
                    }

                    EngineSettings.Instance.DeleteAccount(acc);
                    Console.WriteLine(String.Format(Resources.DeleteAccount_Run_Account_is_deleted, accName));
                }
                catch (Exception ex)
                {
                    ConsoleOutput2.WriteError(ex.Message, new string[0]);
                }
                // Settings are written after each processed name rather than once at the end.
                EngineSettings.Save();
            }
        }
    }
}
