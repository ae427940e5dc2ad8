/*
 * Handles the database command by building a parser with a shrink flag, the connection parameters
 * and help. With no arguments or with the help option it prints the help text; otherwise it
 * shrinks the history database when the shrink flag is present.
 */
using System;

using TorbeRo.Backup.Engine;
using TorbeRo.Backup.CommandLine.Properties;
using TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor;

public class DatabaseCommand : ConsoleOutput
{
    public static CommandOption CreateDatabaseOption()
    {
        CommandOption parameter = new CommandOption(Resources.CommandName_Database, Resources.DatabaseSectionDescription + Environment.NewLine);
        return parameter;
    }

    /// <summary>
    /// Passed to ShrinkDatabase as its event callback; it writes each event's message to the
    /// console output.
    /// </summary>
    public static void OnHelpRequested(object sender, CommandEventArgs e)
    {
        WriteAll(e.Message);
    }

    /// <summary>
    /// Processes Database command
    /// </summary>
    /// <param name="args">arguments to the program</param>
    public static void RunDatabaseCommand(string[] args)
    {
        CommandParser parameters = new CommandParser();
        parameters.Description = Resources.DatabaseCommandsHelp;

        CommandOption pShrink = new CommandOption(Resources.CommandName_Shrink, Resources.ShrinkParameterDescription);
        // A bare flag: only its presence is checked.
        pShrink.IsValueRequired = false;

        parameters.Add(pShrink);
        parameters.Add(GetAddConnectionParameters());
        CommandOption helpParam = new CommandOption(Resources.CommandName_PowerShellHelp, Resources.ShowHelpParameterDescription);

        helpParam.PositionalNames.Add(HelpLongName);
        helpParam.PositionalNames.Add(HelpShortName);
        helpParam.PositionalNames.Add(QuestionMarkCommand);
        helpParam.PositionalNames.Add(QuestionMarkCommandMs);
        parameters.Add(helpParam);
        parameters.Parse(args);

        // Arguments that parse but contain neither help nor the shrink flag do nothing.
        if (args.Length == 0 || helpParam.Exist)
        {
            Console.Write(parameters.GetHelpText());
            return;
        }
        if (pShrink.Exist)
        {
            BaseDatabaseUtil.ShrinkDatabase(new EventHandler<CommandEventArgs>(OnHelpRequested));
        }
    }
}
