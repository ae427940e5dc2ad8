using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.Engine;
using TorbeRo.Base;

/// <summary>
/// The tool's start: args[0] names the command, the rest are its options. A word that no command
/// here takes goes to HelpCommand, which lists the commands, reports an unknown word and runs the
/// backup, licence and status commands. The exit code is 1 when an error was reported.
/// </summary>
public static class CommandLineTool
{
    public static int Main(string[] args)
    {
        ConsoleOutput2.ErrorCount = 0;
        TordaFenLogger.LogFileName = Path.Combine(EngineSettings.DefaultSettingsFolder, "Logs", "CommandLine.log");
        try
        {
            string[] rest = args.Length > 0 ? new List<string>(args).GetRange(1, args.Length - 1).ToArray() : args;
            if (args.Length == 0)
                HelpCommand.ShowHelp(GetLicenseMessage(), args);
            else if (PlanCommand.CreatePlanOption().Matches(args[0]))
                PlanCommand.ExecutePlan(rest);
            else if (BackupPlanCommand.CreateNamedOption().Matches(args[0]))
                BackupPlanCommand.RunBackupCommand(rest);
            else if (EditPlanCommand.CreateNamedOption().Matches(args[0]))
                EditPlanCommand.RunBackupCommand(rest);
            else if (DeletePlanCommand.BuildNameOption().Matches(args[0]))
                DeletePlanCommand.Execute(rest);
            else if (ShowPlanCommand.BuildOption().Matches(args[0]))
                ShowPlanCommand.Execute(rest);
            else if (EditAccountCommand.BuildOption().Matches(args[0]))
                EditAccountCommand.Execute(rest);
            else if (DeleteAccountCommand.CreateDeleteAccountOption().Matches(args[0]))
                DeleteAccountCommand.RunDeleteAccount(rest);
            else if (ListCommand.CreateListOption().Matches(args[0]))
                ListCommand.ListBackupItems(rest);
            else if (DatabaseCommand.CreateDatabaseOption().Matches(args[0]))
                DatabaseCommand.RunDatabaseCommand(rest);
            else if (DiagnosticCommand.CreateDiagnosticOption().Matches(args[0]))
                DiagnosticCommand.SendDiagnostics(rest);
            else if (LaunchCommand.CreateLaunchOption().Matches(args[0]))
                LaunchCommand.LaunchInstaller(rest);
            else
                HelpCommand.ShowHelp(GetLicenseMessage(), args);
        }
        catch (Exception ex)
        {
            ConsoleOutput2.WriteError("{0}", ex.Message);
        }
        return ConsoleOutput2.ErrorCount > 0 ? 1 : 0;
    }

    /// <summary>
    /// The message shown with the command list, and by the licence status when there is neither a
    /// licence nor a trial.
    /// </summary>
    private static string GetLicenseMessage()
    {
        return Licensing<LicenseKind>.IsLicensed() ? string.Empty : AppStrings.Messages.NotLicensed();
    }
}
