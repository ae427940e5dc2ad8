/*
 * Implements the launch command. LaunchInstaller parses a local flag and help, sets the common
 * proxy, asks InstallerFinder for an installer path and starts that installer as a separate
 * process, passing it the application folder. A null or empty path ends the command without output
 * here, and start failures are logged and printed rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using TorbeRo.Backup.Engine;

public static class LaunchCommand
{
	public static CommandOption CreateLaunchOption()
	{
		CommandOption result = new CommandOption(AppStrings.Messages.LaunchCommandName(), AppStrings.Messages.LaunchCommandDescription() + Environment.NewLine);
		return result;
	}

	public static void LaunchInstaller(string[] args)
	{
		CommandParser parser = new CommandParser();
		parser.SetUsage(AppStrings.Messages.LaunchUsage() + Environment.NewLine + Environment.NewLine + AppStrings.Messages.LaunchNote() + Environment.NewLine);
		CommandOption localOption = new CommandOption(AppStrings.Messages.LocalOption(), AppStrings.Messages.LocalOptionDescription());
		parser.AddOption(localOption);
		CommandOption helpOption = new CommandOption(AppStrings.Messages.HelpOption(), AppStrings.Messages.LaunchHelpDescription());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias1());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias2());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias3());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias4());
		parser.AddOption(helpOption);
		parser.SetStrict(false);
		parser.Parse(args);
		if (helpOption.IsSet())
		{
			Console.Write(parser.GetHelpText());
			return;
		}
		EngineSettings.Instance.Proxer.SetCommonProxy();
		// Passes true unless the local option was given.
		string installerPath = InstallerFinder.FindInstaller(!localOption.IsSet());
		if (string.IsNullOrEmpty(installerPath))
		{
			return;
		}
		try
		{
			FileInfo fileInfo = new FileInfo(installerPath);
			Console.WriteLine(AppStrings.Messages.LaunchingInstaller());
			Process process = new Process();
			// The full path is given, with the working directory set to its folder (Mono does not
			// resolve a bare name against the working directory).
			process.StartInfo.FileName = fileInfo.FullName;
			process.StartInfo.WorkingDirectory = fileInfo.DirectoryName;
			// The folder holding the running assembly is formatted into the installer's arguments.
			string applicationFolder = PathUtil.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			process.StartInfo.Arguments = string.Format(AppStrings.Messages.InstallerArgumentsFormat(), applicationFolder);
			// Start returns without waiting, and the installer keeps running after this method
			// ends.
			process.Start();
		}
		catch (Exception ex)
		{
			// The failure goes to the log with its exception and to the console as the message
			// only, without touching ConsoleOutput2.ErrorCount.
			Log.Error2(AppStrings.Messages.LaunchFailed(), ex);
			Console.WriteLine(ex.Message);
		}
	}
}
