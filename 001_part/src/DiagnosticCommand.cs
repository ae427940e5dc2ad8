/*
 * Handles the diagnostic command. CreateDiagnosticOption supplies the top-level option.
 * SendDiagnostics parses its own name, email, problem and help options, zips the collected logs
 * into the temp folder, base64-encodes the archive and submits it through the report-issue web
 * service along with product, version and license details. Help returns before any file or network
 * work, and any exception along the way becomes a counted console error.
 */
using System;
using System.IO;
using System.Reflection;
using TorbeRo.Base;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.WebService;
using Properties = TorbeRo.Backup.CommandLine.Properties;

public static class DiagnosticCommand
{
	public static CommandOption CreateDiagnosticOption()
	{
		CommandOption result = new CommandOption(AppStrings.Messages.DiagnosticCommandName(), AppStrings.Messages.DiagnosticCommandDescription() + Environment.NewLine);
		return result;
	}

	public static void SendDiagnostics(string[] args)
	{
		CommandParser parser = new CommandParser();
		parser.SetUsage(AppStrings.Messages.DiagnosticUsage() + Environment.NewLine + Environment.NewLine + AppStrings.Messages.DiagnosticNote() + Environment.NewLine);
		CommandOption nameOption = new CommandOption(AppStrings.Messages.NameOption(), AppStrings.Messages.NameOptionDescription());
		parser.AddOption(nameOption);
		CommandOption emailOption = new CommandOption(AppStrings.Messages.EmailOption(), AppStrings.Messages.DiagnosticEmailDescription());
		parser.AddOption(emailOption);
		CommandOption problemOption = new CommandOption(AppStrings.Messages.ProblemOption(), AppStrings.Messages.ProblemOptionDescription());
		parser.AddOption(problemOption);
		CommandOption helpOption = new CommandOption(AppStrings.Messages.HelpOption(), AppStrings.Messages.DiagnosticHelpDescription());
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
		try
		{
			// The common proxy is set first, before the collector and web-service calls below.
			EngineSettings.Instance.Proxer.SetCommonProxy();
			string archivePath = PathUtil.Combine(PathUtil.GetTempFolder(), EngineSettings.ZipLogFilename);
			// Called before LogCollector runs, so anything it saves already exists when the
			// archive is built.
			TordaFenLogger.SaveInMemoryEvents(default(LoggingLevel));
			new LogCollector().CollectTo(archivePath);
			byte[] inArray = File.ReadAllBytes(archivePath);
			string archive = Convert.ToBase64String(inArray);
			ReportIssue reportIssue = WebServiceFactory.GetReportIssue();
			int issueId;
			// Name and email fall back to the notification settings when their options are absent,
			// and the problem text falls back to an empty string.
			reportIssue.SubmitNotRegistered4(EngineSettings.ProductID, Assembly.GetExecutingAssembly().GetName().Version.ToString(), nameOption.IsSet() ? nameOption.Value : EngineSettings.Instance.NotificationSettings.UserName, emailOption.IsSet() ? emailOption.Value : EngineSettings.Instance.NotificationSettings.Email, problemOption.IsSet() ? problemOption.Value : string.Empty, false, archive, Licensing<LicenseKind>.GetLicenseInfo(), LicenseData.Instance.ActivateKey, out issueId);
			Console.WriteLine(Properties.Resources.strDiagnostic_log_is_successfully_sent);
		}
		catch (Exception ex)
		{
			// Any failure, from archiving to upload, is reported by its exception message alone
			// and increments ConsoleOutput2.ErrorCount.
			ConsoleOutput2.WriteError(ex.Message, new string[0]);
		}
	}
}
