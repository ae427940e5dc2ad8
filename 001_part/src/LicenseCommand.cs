/*
 * Implements the license commands. Three factories build the top-level options; Activate handles
 * online and offline activation and trial requests; ResetLicense resets the current license;
 * ShowLicenseStatus prints the license or trial state. Each command builds its own CommandParser,
 * answers help first, then checks Licensing<LicenseKind> state before acting. Activation writes
 * email, key and dates into the shared LicenseData.Instance, and the offline path reads the dates
 * back out of it, so refusals go through ConsoleOutput2.WriteError and count toward ErrorCount.
 */
using System;
using System.Globalization;
using TorbeRo.Backup.Engine;
using Properties = TorbeRo.Backup.CommandLine.Properties;

public class LicenseCommand : ConsoleOutput
{
	public static CommandOption CreateActivateOption()
	{
		CommandOption result = new CommandOption(AppStrings.Messages.ActivateCommand(), AppStrings.Messages.ActivateCommandDescription());
		return result;
	}

	public static CommandOption CreateTrialOption()
	{
		CommandOption result = new CommandOption(AppStrings.Messages.ResetLicenseCommand(), AppStrings.Messages.ResetLicenseCommandDescription());
		return result;
	}

	public static CommandOption CreateOfflineOption()
	{
		CommandOption result = new CommandOption(AppStrings.Messages.LicenseStatusCommand(), AppStrings.Messages.LicenseStatusCommandDescription() + Environment.NewLine);
		return result;
	}

	/// <summary>
	/// The options decide the path: a key or email selects activation, offline flags on their own
	/// are refused, and otherwise only the trial option does anything, so with none of these set
	/// the method returns without output.
	/// </summary>
	public static void Activate(string[] args)
	{
		Log.Info3(AppStrings.Messages.ActivateArgumentsLogPrefix() + args.Length);
		CommandParser parser = new CommandParser();
		parser.SetUsage(AppStrings.Messages.ActivateUsage());
		CommandOption emailOption = null;
		CommandOption keyOption = null;
		CommandOption trialOption = null;
		CommandOption offlineRequestOption = null;
		CommandOption offlineActivationOption = null;
		CommandOption expireDateOption = null;
		emailOption = new CommandOption(AppStrings.Messages.EmailOption(), AppStrings.Messages.EmailOptionDescription());
		emailOption.Aliases().Add(AppStrings.Messages.EmailAlias());
		parser.AddOption(emailOption);
		keyOption = new CommandOption(AppStrings.Messages.KeyOption(), AppStrings.Messages.KeyOptionDescription());
		keyOption.Aliases().Add(AppStrings.Messages.KeyAlias());
		parser.AddOption(keyOption);
		trialOption = new CommandOption(AppStrings.Messages.TrialOption(), AppStrings.Messages.TrialOptionDescription());
		trialOption.Aliases().Add(AppStrings.Messages.TrialAlias());
		parser.AddOption(trialOption);
		offlineRequestOption = new CommandOption(AppStrings.Messages.OfflineRequestOption(), string.Format(AppStrings.Messages.OfflineRequestDescriptionFormat(), EngineSettings.SupportEmail), true);
		offlineRequestOption.Aliases().Add(AppStrings.Messages.OfflineRequestAlias());
		parser.AddOption(offlineRequestOption);
		offlineActivationOption = new CommandOption(AppStrings.Messages.OfflineActivationOption(), AppStrings.Messages.OfflineActivationDescription());
		offlineActivationOption.Aliases().Add(AppStrings.Messages.OfflineActivationAlias());
		parser.AddOption(offlineActivationOption);
		CommandOption createDateOption = new CommandOption(AppStrings.Messages.CreateDateOption(), AppStrings.Messages.CreateDateDescription());
		// Hidden from the help text but still parsed; both date options feed LicenseData below.
		createDateOption.SetVisible(false);
		parser.AddOption(createDateOption);
		expireDateOption = new CommandOption(AppStrings.Messages.ExpireDateOption(), AppStrings.Messages.ExpireDateDescription());
		expireDateOption.SetVisible(false);
		parser.AddOption(expireDateOption);
		parser.AddOption(ConsoleOutput.CreateQuietOption());
		CommandOption helpOption = new CommandOption(AppStrings.Messages.HelpOption(), AppStrings.Messages.ActivateHelpDescription());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias1());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias2());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias3());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias4());
		parser.AddOption(helpOption);
		parser.Parse(args);
		// An empty argument list prints help, just as the help option does.
		if (args.Length == 0 || helpOption.IsSet())
		{
			Console.Write(parser.GetHelpText());
			return;
		}
		if (keyOption.IsSet() || emailOption.IsSet())
		{
			// Checks run in a fixed order: already licensed, missing key, missing email, then
			// CanActivate; the first failure ends the command.
			if (Licensing<LicenseKind>.IsLicensed())
			{
				ConsoleOutput2.WriteError(AppStrings.Messages.AlreadyLicensed());
				return;
			}
			if (!keyOption.IsSet())
			{
				ConsoleOutput2.WriteError(AppStrings.Messages.KeyRequired());
				return;
			}
			if (!emailOption.IsSet())
			{
				ConsoleOutput2.WriteError(AppStrings.Messages.EmailRequired());
				return;
			}
			if (!Licensing<LicenseKind>.CanActivate())
			{
				ConsoleOutput2.WriteError(AppStrings.Messages.ActivationNotAllowed());
				return;
			}
			// LicenseData is updated before any activation attempt, so it holds these values even
			// when the offline request path returns or activation later fails.
			LicenseData.Instance.UserEmail = emailOption.Value;
			LicenseData.Instance.ActivateKey = keyOption.Value;
			// Cleared first so a previous expiry is not carried over; it stays null when the
			// option is absent or cannot be parsed.
			LicenseData.Instance.LicenseExpireDate = null;
			if (expireDateOption.IsSet())
			{
				DateTime expireDate;
				// The exact invariant-culture format is tried first, then a general
				// current-culture parse; if both fail, a log entry is written and activation
				// continues.
				if (DateTime.TryParseExact(expireDateOption.Value, AppStrings.Messages.DateFormat(), CultureInfo.InvariantCulture, DateTimeStyles.None, out expireDate) || DateTime.TryParse(expireDateOption.Value, out expireDate))
				{
					LicenseData.Instance.LicenseExpireDate = expireDate;
				}
				else
				{
					Log.Error3(AppStrings.Messages.InvalidDate());
				}
			}
			// An offline request only prints the request text and the support address, and
			// activates nothing.
			if (offlineRequestOption.IsSet())
			{
				ConsoleOutput.Write(Properties.Resources.strOfflineRequest);
				string request = Licensing<LicenseKind>.CreateOfflineRequest(emailOption.Value, keyOption.Value);
				Console.WriteLine(Properties.Resources.strPleaseSendTheFollowingTo, EngineSettings.SupportEmail);
				Console.WriteLine(request);
				return;
			}
			if (offlineActivationOption.IsSet())
			{
				ConsoleOutput.Write(Properties.Resources.strOfflineActivation);
				// The offline activation option needs a non-empty value, and the hidden
				// create-date option must also be set.
				if (string.IsNullOrEmpty(offlineActivationOption.Value))
				{
					ConsoleOutput2.WriteError(AppStrings.Messages.OptionValueRequiredFormat(), offlineActivationOption.Name());
					return;
				}
				DateTime createDate;
				if (createDateOption.IsSet())
				{
					// An unparsable create date is logged but does not stop the command, so
					// ActivateOffline receives whatever create date LicenseData already held.
					if (DateTime.TryParseExact(createDateOption.Value, AppStrings.Messages.DateFormat(), CultureInfo.InvariantCulture, DateTimeStyles.None, out createDate) || DateTime.TryParse(createDateOption.Value, out createDate))
					{
						LicenseData.Instance.LicenseCreateDate = createDate;
					}
					else
					{
						Log.Error3(AppStrings.Messages.InvalidDate());
					}
				}
				else
				{
					ConsoleOutput2.WriteError(AppStrings.Messages.OptionRequiredFormat(), createDateOption.Name());
					return;
				}
				// Both dates are read back from LicenseData, so they carry the values stored
				// above.
				bool activated = Licensing<LicenseKind>.ActivateOffline(emailOption.Value, keyOption.Value, offlineActivationOption.Value, LicenseData.Instance.LicenseExpireDate, LicenseData.Instance.LicenseCreateDate);
				if (activated)
				{
					Console.WriteLine(Properties.Resources.strLicenseSuccessfullyActivated);
				}
				else
				{
					ConsoleOutput2.WriteError(AppStrings.Messages.ActivationFailedFormat(), EngineSettings.SupportEmail);
				}
			}
			else
			{
				ConsoleOutput.Write(Properties.Resources.strActivatingLicense);
				// Online activation replaces the create date with a fixed value before calling the
				// service.
				LicenseData.Instance.LicenseCreateDate = new DateTime(2015, 10, 7);
				string activationError;
				bool flag = Licensing<LicenseKind>.ActivateOnline(emailOption.Value, keyOption.Value, out activationError);
				if (flag)
				{
					Console.WriteLine(Properties.Resources.strLicenseSuccessfullyActivated);
				}
				else
				{
					// On failure, the error text returned by ActivateOnline is shown as the error.
					ConsoleOutput2.WriteError(activationError);
				}
			}
			return;
		}
		// Reaching here means neither key nor email was given, because the activation branch above
		// always returns.
		if (offlineRequestOption.IsSet() || offlineActivationOption.IsSet())
		{
			ConsoleOutput2.WriteError(AppStrings.Messages.OfflineRequiresKeyAndEmail());
			return;
		}
		if (trialOption.IsSet())
		{
			if (Licensing<LicenseKind>.IsLicensed())
			{
				ConsoleOutput2.WriteError(AppStrings.Messages.AlreadyLicensed());
				return;
			}
			if (Licensing<LicenseKind>.GetState() == LicenseState.TrialExpired)
			{
				ConsoleOutput2.WriteError(AppStrings.Messages.TrialUnavailable());
				return;
			}
			// An email that passes ValidateTrialEmail is required only at the standard access
			// level without an account; otherwise the email option is optional.
			if (LicenseChecker.GetAccessLevel() == LicenseChecker.AccessLevel.Standard && !LicenseChecker.HasAccount())
			{
				if (!emailOption.IsSet() || !Licensing<LicenseKind>.ValidateTrialEmail(emailOption.Value))
				{
					ConsoleOutput2.WriteError(AppStrings.Messages.TrialEmailRequired());
					return;
				}
			}
			ConsoleOutput.Write(Properties.Resources.strRequestingTrial);
			EngineSettings.Instance.Proxer.SetCommonProxy();
			string trialError;
			bool requested = Licensing<LicenseKind>.RequestTrial(emailOption.Value, string.Empty, out trialError);
			if (!requested)
			{
				ConsoleOutput2.WriteError(trialError);
				return;
			}
			// A successful request is still checked against the resulting state, and anything
			// other than Trial is reported as a failure with the support address.
			LicenseState state = Licensing<LicenseKind>.GetState();
			if (state == LicenseState.Trial)
			{
				Console.WriteLine(Properties.Resources.strTtrialLicenseHasBeenActivated);
			}
			else
			{
				ConsoleOutput2.WriteError(AppStrings.Messages.TrialFailedFormat(), EngineSettings.SupportEmail);
			}
		}
	}

	public static void ResetLicense(string[] args)
	{
		CommandParser parser = new CommandParser();
		parser.SetUsage(AppStrings.Messages.ResetUsage() + Environment.NewLine);
		parser.AddOption(ConsoleOutput.CreateQuietOption());
		CommandOption helpOption = new CommandOption(AppStrings.Messages.HelpOption(), AppStrings.Messages.ResetHelpDescription());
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
		if (!Licensing<LicenseKind>.IsLicensed())
		{
			ConsoleOutput2.WriteError(AppStrings.Messages.NotLicensed());
			return;
		}
		if (!ConsoleOutput.IsQuiet())
		{
			// The empty message is not printed, because IsLicensed was just checked and
			// ShowLicenseStatus takes its licensed branch.
			ShowLicenseStatus(string.Empty);
		}
		ConsoleOutput.Write(Properties.Resources.strResettingLicense);
		EngineSettings.Instance.Proxer.SetCommonProxy();
		ResetState state = Licensing<LicenseKind>.Reset();
		// AlreadyReset is treated the same as Success; any other state prints the failure text
		// with the support address, without counting an error.
		if (state == ResetState.Success || state == ResetState.AlreadyReset)
		{
			Console.WriteLine(Properties.Resources.strLicenseSuccesfullyResetted);
		}
		else
		{
			Console.WriteLine(AppStrings.Messages.ResetFailedFormat(), EngineSettings.SupportEmail);
		}
	}

	/// <summary>
	/// Prints the license owner and key when licensed, the trial expiry during a trial, and
	/// otherwise the caller's message, which HelpCommand supplies and ResetLicense passes as empty.
	/// </summary>
	public static void ShowLicenseStatus(string message)
	{
		if (Licensing<LicenseKind>.IsLicensed())
		{
			Console.WriteLine(Properties.Resources.strLicensedTo, LicenseData.Instance.UserEmail);
			Console.WriteLine(Properties.Resources.strLicenseKey, LicenseData.Instance.ActivateKey);
			// The expiry line and the not-for-resale note appear only for licenses that carry an
			// expiry date.
			if (LicenseData.Instance.LicenseExpireDate.HasValue)
			{
				Console.WriteLine(Properties.Resources.strLicenseExpiresOn, LicenseData.Instance.LicenseExpireDate.Value.ToLongDateString());
				Console.WriteLine(Properties.Resources.strLicenseNotForResell);
			}
		}
		else if (Licensing<LicenseKind>.GetState() == LicenseState.Trial)
		{
			Console.WriteLine(Properties.Resources.strTrialVersionExpiresOn, Licensing<LicenseKind>.GetTrialExpireDate().ToLongDateString());
		}
		else
		{
			Console.WriteLine(message);
		}
	}
}
