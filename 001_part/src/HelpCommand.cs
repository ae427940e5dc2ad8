/*
 * Routes a top-level command through the help path. ShowHelp registers the known top-level options
 * and prints the error message with full help when there is nothing else to act on. Otherwise it
 * sends the first argument to the backup or license handlers along with the remaining arguments.
 */
using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine;
using Properties = TorbeRo.Backup.CommandLine.Properties;

public static class HelpCommand
{
	public static void ShowHelp(string message, string[] args)
	{
		CommandParser parser = new CommandParser();
		parser.SetUsage(string.Format(Properties.Resources.strCommandsHelp, EngineSettings.ProductName));
		CommandOption activateOption = LicenseCommand.CreateActivateOption();
		CommandOption resetOption = LicenseCommand.CreateTrialOption();
		CommandOption licenseStatusOption = LicenseCommand.CreateOfflineOption();
		// License options are registered only when licensing is enabled, so with licensing off
		// their names fail HasOption and are reported as unexpected.
		if (LicenseChecker.IsLicensingEnabled())
		{
			parser.AddOption(activateOption);
			parser.AddOption(resetOption);
			parser.AddOption(licenseStatusOption);
		}
		CommandOption backupOption = BackupCommand2.BuildBackupOption();
		parser.AddOption(backupOption);
		CommandOption statusOption = StatusCommand.CreateStatusOption();
		parser.AddOption(statusOption);
		// Naming the status command also lands here and gets the error plus help, not a status
		// run.
		if (args.Length == 0 || (parser.HasOption(args[0]) && parser.FindOption(args[0]) == statusOption))
		{
			Log.Error3(message);
			Console.WriteLine(Properties.Resources.strError, message);
			Console.WriteLine(parser.GetHelpText());
			return;
		}
		if (!parser.HasOption(args[0]))
		{
			Console.WriteLine(Properties.Resources.strUnexpectedArgument, args[0]);
			return;
		}
		// The command name is dropped before dispatch; for example, {backup name, a, b} hands {a,
		// b} to BackupCommand2.Execute.
		List<string> list = new List<string>(args);
		list.RemoveAt(0);
		if (backupOption.Matches(args[0]))
		{
			BackupCommand2.Execute(list.ToArray());
			return;
		}
		if (LicenseChecker.IsLicensingEnabled() && activateOption.Matches(args[0]))
		{
			LicenseCommand.Activate(list.ToArray());
			return;
		}
		if (LicenseChecker.IsLicensingEnabled() && resetOption.Matches(args[0]))
		{
			LicenseCommand.ResetLicense(list.ToArray());
			return;
		}
		if (LicenseChecker.IsLicensingEnabled() && licenseStatusOption.Matches(args[0]))
		{
			LicenseCommand.ShowLicenseStatus(message);
		}
	}
}
