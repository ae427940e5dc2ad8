/// <summary>
/// The string table of the command-line tool, and the names the settings import reads.
/// </summary>
public static class AppStrings
{
    /// <summary>
    /// These are relative paths starting with a backslash, to be appended to a base folder. One is
    /// for the Free edition and one for Pro.
    /// </summary>
    public const string G_PATH_ONLINE_FREE = @"\TorbeRo\Online Backup\enginesettings.xml";
    public const string G_PATH_Online_PRO = @"\TorbeRo\Online Backup Pro\enginesettings.xml";
    /// <summary>
    /// These are element names read from existing settings files, so renaming one stops the import
    /// from finding that value.
    /// </summary>
    public const string NODE_GOOGLE_SECRET = "SecretKey";
    public const string NODE_IS_SSL = "UseSSL";
    public const string NODE_GOOGLE_AUTH_TYPE = "AuthType";
    public const string NODE_GOOGLE_OAUTH_20_APP_TYPE = "OAuth20AppType";
    public const string NODE_GOOGLE_PRIVATE_KEY = "PrivateKeyEncrypted";
    public const string NODE_GOOGLE_REFRESH_TOKEN = "RefreshTokenEncrypted";
    public const string NODE_GOOGLE_PROJECT_ID = "ProjectID";
    public const string NODE_ACCESS_KEY = "AccessKey";

    public static class Messages
    {
        /// <summary>
        /// Command and option names are what users type on the command line. Changing one changes
        /// the command line and breaks existing scripts.
        /// </summary>
        public static string ActivateCommand() { return "activate"; }
        public static string BackupCommandName() { return "backup"; }
        public static string DeletePlanCommandName() { return "deleteplan"; }
        public static string DiagnosticCommandName() { return "diagnostic"; }
        public static string EditAccountCommandName() { return "editaccount"; }
        public static string EditPlanCommandName() { return "editplan"; }
        public static string LaunchCommandName() { return "launch"; }
        public static string LicenseStatusCommand() { return "license"; }
        public static string ListCommandName() { return "list"; }
        public static string PlanCommandName() { return "plan"; }
        public static string ResetLicenseCommand() { return "reset"; }
        public static string ShowPlanCommandName() { return "showplan"; }
        public static string AccountOption() { return "account"; }
        public static string AccountParam() { return "account"; }
        public static string BackupPathParam() { return "path"; }
        public static string BucketOption() { return "bucket"; }
        public static string BucketParam() { return "bucket"; }
        public static string CreateDateOption() { return "createdate"; }
        public static string DirectoryOption() { return "directory"; }
        public static string DirectoryParam() { return "directory"; }
        public static string EmailOption() { return "email"; }
        public static string ExpireDateOption() { return "expiredate"; }
        public static string HelpOption() { return "help"; }
        public static string HelpParam() { return "help"; }
        public static string IdParam() { return "id"; }
        public static string KeyOption() { return "key"; }
        public static string KeyParam() { return "key"; }
        public static string ListOption() { return "list"; }
        public static string LocalOption() { return "local"; }
        public static string NameOption() { return "name"; }
        public static string NameParam() { return "name"; }
        public static string NewNameParam() { return "newname"; }
        public static string NoEncryptionParam() { return "noencryption"; }
        public static string NoScheduleParam() { return "noschedule"; }
        public static string OfflineActivationOption() { return "offlineactivation"; }
        public static string OfflineRequestOption() { return "offlinerequest"; }
        public static string ProblemOption() { return "problem"; }
        public static string RunOption() { return "run"; }
        public static string SecretKeyParam() { return "secretkey"; }
        public static string ServicePointParam() { return "servicepoint"; }
        public static string SslParam() { return "ssl"; }
        public static string TrialOption() { return "trial"; }
        public static string OfflineRequestDescriptionFormat() { return "Print an offline activation request to send to {0}"; }
        public static string TargetNameParam() { return "target"; }
        /// <summary>
        /// Several aliases share a value: "h" and "-help" appear twice, and "?" and "/?" also
        /// appear twice.
        /// </summary>
        public static string AccountAlias() { return "a"; }
        public static string BucketAlias() { return "b"; }
        public static string DirectoryAlias() { return "d"; }
        public static string EmailAlias() { return "e"; }
        public static string HAlias() { return "-help"; }
        public static string HelpAlias() { return "h"; }
        public static string HelpAlias1() { return "?"; }
        public static string HelpAlias2() { return "h"; }
        public static string HelpAlias3() { return "/?"; }
        public static string HelpAlias4() { return "-help"; }
        public static string KeyAlias() { return "k"; }
        public static string ListAlias() { return "l"; }
        public static string OfflineActivationAlias() { return "oa"; }
        public static string OfflineRequestAlias() { return "or"; }
        public static string QAlias() { return "/?"; }
        public static string QuestionAlias() { return "?"; }
        public static string RunAlias() { return "r"; }
        public static string TrialAlias() { return "t"; }
        public static string AccountDescription() { return "Name of the account to back up from"; }
        public static string AccountOptionDescription() { return "Name of the account to list"; }
        public static string ActivateCommandDescription() { return "Activate a licence or request a trial"; }
        public static string ActivateHelpDescription() { return "Show help for the activate command"; }
        public static string BackupCommandDescription() { return "Back up directories and buckets of an account"; }
        public static string BackupHelpDescription() { return "Show help for the backup command"; }
        public static string BucketDescription() { return "Bucket to back up (may be given more than once)"; }
        public static string BucketOptionDescription() { return "Bucket to list (may be given more than once)"; }
        public static string CreateDateDescription() { return "Creation date of the licence (yyyy-MM-dd)"; }
        public static string DeletePlanCommandDescription() { return "Delete a backup plan"; }
        public static string DeletePlanHelpDescription() { return "Show help for the deleteplan command"; }
        public static string DeletePlanNameDescription() { return "Name of the plan to delete"; }
        public static string DiagnosticCommandDescription() { return "Send the diagnostic logs to support"; }
        public static string DiagnosticEmailDescription() { return "Your e-mail address, for the answer"; }
        public static string DiagnosticHelpDescription() { return "Show help for the diagnostic command"; }
        public static string DirectoryDescription() { return "Directory to back up (may be given more than once)"; }
        public static string DirectoryOptionDescription() { return "Directory to list (may be given more than once)"; }
        public static string EditPlanCommandDescription() { return "Edit a file backup plan"; }
        public static string EditPlanHelpDescription() { return "Show help for the editplan command"; }
        public static string EmailOptionDescription() { return "E-mail address the licence is registered to"; }
        public static string ExpireDateDescription() { return "Expiry date of the licence (yyyy-MM-dd)"; }
        public static string KeyOptionDescription() { return "Licence key"; }
        public static string LaunchCommandDescription() { return "Launch the installer"; }
        public static string LaunchHelpDescription() { return "Show help for the launch command"; }
        public static string LicenseStatusCommandDescription() { return "Show the licence status"; }
        public static string ListCommandDescription() { return "List the backed-up contents of an account"; }
        public static string ListHelpDescription() { return "Show help for the list command"; }
        public static string ListOptionDescription() { return "List the backup plans"; }
        public static string LocalOptionDescription() { return "Use the installer beside the program instead of downloading it"; }
        public static string NameOptionDescription() { return "Your name"; }
        public static string NoEncryptionDescription() { return "Turn encryption off"; }
        public static string NoScheduleDescription() { return "Turn the schedule off"; }
        public static string OfflineActivationDescription() { return "Activate offline with the activation code from support"; }
        public static string PlanCommandDescription() { return "List backup plans or run one"; }
        public static string PlanHelpDescription() { return "Show help for the plan command"; }
        public static string PlanIdDescription() { return "ID of the plan to edit"; }
        public static string ProblemOptionDescription() { return "Description of the problem"; }
        public static string RenamePlanDescription() { return "New name of the plan"; }
        public static string ResetHelpDescription() { return "Show help for the reset command"; }
        public static string ResetLicenseCommandDescription() { return "Release the licence of this computer"; }
        public static string RunOptionDescription() { return "Run the plan with this ID or name"; }
        public static string ShowPlanCommandDescription() { return "Show the settings of a backup plan"; }
        public static string ShowPlanHelpDescription() { return "Show help for the showplan command"; }
        public static string ShowPlanIdDescription() { return "ID of the plan to show"; }
        public static string ShowPlanNameDescription() { return "Name of the plan to show"; }
        public static string TrialOptionDescription() { return "Request a trial licence"; }
        /// <summary>
        /// The usage and example texts name the options literally, so they must be kept in step
        /// with the option names above.
        /// </summary>
        public static string ActivateUsage() { return "Usage: activate -email <e-mail> -key <key> [-offlinerequest | -offlineactivation <code> -createdate <date>] | activate -trial [-email <e-mail>]"; }
        public static string BackupHelp() { return "Usage: backup -account <name> [-directory <path>]... [-target <bucket>]..."; }
        public static string DeletePlanHelp() { return "Usage: deleteplan -name <plan name>"; }
        public static string DeletePlanHelpExamples() { return "Example: deleteplan -name \"My plan\""; }
        public static string DiagnosticNote() { return "The logs are collected into one file and sent to support."; }
        public static string DiagnosticUsage() { return "Usage: diagnostic [-name <name>] [-email <e-mail>] [-problem <text>]"; }
        public static string EditPlanHelp() { return "Usage: editplan -name <plan name> | -id <plan id> [options]"; }
        public static string EditPlanHelpExamples() { return "Example: editplan -name \"My plan\" -newname \"Documents\" -noschedule"; }
        public static string LaunchNote() { return "The installer is downloaded unless -local is given."; }
        public static string LaunchUsage() { return "Usage: launch [-local]"; }
        public static string ListUsage() { return "Usage: list -account <name> [-directory <path>]... [-bucket <bucket>]..."; }
        public static string PlanUsage() { return "Usage: plan -list | -run <plan id or name>"; }
        public static string ResetUsage() { return "Usage: reset [-quiet]"; }
        public static string ShowPlanHelp() { return "Usage: showplan -name <plan name> | -id <plan id>"; }
        public static string ShowPlanHelpExamples() { return "Example: showplan -name \"My plan\""; }
        public static string PlanExampleCommand() { return "plan -run \"My plan\""; }
        public static string PlanExampleDescription() { return "Runs the plan named My plan"; }
        public static string ExampleTitle() { return "editplan -name \"My plan\" -every daily -at 21:00"; }
        public static string ExampleText() { return "Makes the plan run every day at 21:00"; }
        public static string AccountChanged() { return "Account changed to {0}"; }
        public static string AccountIdFormat() { return "Account ID: {0}"; }
        public static string ActivationFailedFormat() { return "The licence could not be activated. Please contact {0}."; }
        public static string BackupOnlyNewerFormat() { return "Only files modified after: {0}"; }
        public static string BackupProgress() { return "Backed up: {0}"; }
        public static string BucketAdded() { return "Bucket added: {0}"; }
        public static string BucketContentsFormat() { return "Bucket {0}:"; }
        public static string BucketNotFound() { return "Bucket not found: {0}"; }
        public static string BucketNotFoundFormat() { return "Bucket not found: {0}"; }
        public static string ConnectionErrorFormat() { return "Connection error: {0}"; }
        public static string DirectoryAdded() { return "Directory added: {0}"; }
        public static string DirectoryContentsFormat() { return "Directory {0}:"; }
        public static string DirectoryIsEmpty() { return "Directory is empty: {0}"; }
        public static string DirectoryNotFound() { return "Directory not found: {0}"; }
        public static string DirectoryNotFoundFormat() { return "Directory not found: {0}"; }
        public static string EmptyBucketFormat() { return "Bucket {0} is empty"; }
        public static string EmptyDirectoryFormat() { return "Directory {0} is empty"; }
        public static string EncryptionAlgorithmFormat() { return "Encryption algorithm: {0}"; }
        public static string ErrorFormat() { return "Connection failed: {0}"; }
        public static string ExcludeFormat() { return "Exclude: {0}"; }
        /// <summary>
        /// This takes two arguments: the date comes from {0} and the time from {1}.
        /// </summary>
        public static string FileDateTimeFormat() { return "{0:yyyy-MM-dd} {1:HH:mm}"; }
        /// <summary>
        /// {1,14} right-aligns the second value in 14 characters, so the sizes line up in a column.
        /// </summary>
        public static string FileLineFormat() { return "{0}  {1,14}  {2}  {3}"; }
        public static string FilterFormat() { return "Filter: {0}"; }
        public static string IncludeFormat() { return "Include: {0}"; }
        public static string IncludeSystemAndHiddenFormat() { return "Include system and hidden files: {0}"; }
        /// <summary>
        /// The folder is quoted so that a path with spaces stays one installer argument.
        /// </summary>
        public static string InstallerArgumentsFormat() { return "/DIR=\"{0}\""; }
        public static string InstallerNotFoundFormat() { return "The installer was not found: {0}"; }
        /// <summary>
        /// Callers pass the option name without the dash: "name" gives "-name".
        /// </summary>
        public static string OptionRequiredFormat() { return "The option -{0} is required"; }
        public static string OptionValueRequiredFormat() { return "The option -{0} needs a value"; }
        public static string ParseErrorsFormat() { return "{0} error(s); the plan is not changed"; }
        public static string PathFormat() { return "  {0}"; }
        public static string PlanDeleted() { return "Plan deleted: {0}"; }
        public static string PlanIdFormat() { return "ID: {0}"; }
        /// <summary>
        /// For example, 1 and "Documents" give "1. Documents".
        /// </summary>
        public static string PlanLineFormat() { return "{0}. {1}"; }
        public static string PlanNameFormat() { return "Name: {0}"; }
        public static string PlanNotFound() { return "Plan not found: {0}"; }
        public static string PlanNotFoundFormat() { return "Plan not found: {0}"; }
        public static string PlanRenamed() { return "Plan renamed to {0}"; }
        public static string PlanStatusFormat() { return "Status: {0}"; }
        public static string RecurFormat() { return "Recurrence: {0}"; }
        public static string ResetFailedFormat() { return "The licence could not be reset. Please contact {0}."; }
        public static string ScheduleEnabled() { return "Schedule: {0}"; }
        public static string SimpleFormat() { return "Simple mode: {0}"; }
        public static string StartAtFormat() { return "Start at: {0}"; }
        public static string StartMonthlyByDayFormat() { return "Monthly on day {0}"; }
        public static string StartMonthlyByWeekDayFormat() { return "Monthly on the {0} {1}"; }
        public static string StartWeeklyFormat() { return "Weekly on {0}"; }
        public static string SubBucketFormat() { return "{0}{1}"; }
        public static string TrialFailedFormat() { return "The trial could not be activated. Please contact {0}."; }
        public static string UnknownAccountType() { return "Unknown account type: {0}"; }
        public static string UseCompressionFormat() { return "Compression: {0}"; }
        public static string UseEncryptionFormat() { return "Encryption: {0}"; }
        public static string UseRrsFormat() { return "Reduced redundancy storage: {0}"; }
        /// <summary>
        /// This matches the yyyy-MM-dd form asked for by -createdate and -expiredate.
        /// </summary>
        public static string DateFormat() { return "yyyy-MM-dd"; }
        public static string ErrorPrefix() { return "Error: "; }
        public static string PathPrefix() { return "  "; }
        public static string Separator() { return ", "; }
        public static string SubBucketMarker() { return "+ "; }
        public static string ActivateArgumentsLogPrefix() { return "Activate command, number of arguments: "; }
        public static string LoggerName() { return "CommandLine"; }
        public static string AlreadyLicensed() { return "This computer is already licensed."; }
        public static string ActivationNotAllowed() { return "A licence cannot be activated on this computer."; }
        public static string BackupStarted() { return "The backup has started."; }
        public static string Compressed() { return "compressed"; }
        public static string CompressedAndEncrypted() { return "compressed, encrypted"; }
        public static string ConnectionSucceeded() { return "Connected."; }
        public static string ConnectionVerified() { return "Connection verified."; }
        public static string DeletePlanNameNotSpecified() { return "The plan name is not given (-name)."; }
        public static string EmailRequired() { return "The e-mail address is not given (-email)."; }
        public static string EncryptionDisabled() { return "Encryption turned off."; }
        public static string Encrypted() { return "encrypted"; }
        public static string IncludeExcludeConflict() { return "Include and exclude filters cannot be given together."; }
        public static string InvalidDate() { return "Invalid date."; }
        public static string KeyRequired() { return "The licence key is not given (-key)."; }
        public static string LaunchFailed() { return "The installer could not be launched."; }
        public static string LaunchingInstaller() { return "Launching the installer..."; }
        public static string NotLicensed() { return "This computer is not licensed."; }
        public static string OfflineRequiresKeyAndEmail() { return "Offline activation needs the licence key (-key) and the e-mail address (-email)."; }
        public static string PlanListHeader() { return "Backup plans:"; }
        public static string PlanModified() { return "The plan has been changed."; }
        public static string PlanNameOrIdNotSpecified() { return "The plan name (-name) or ID (-id) is not given."; }
        public static string PlanNeverRun() { return "never run"; }
        public static string PlanRunning() { return "running"; }
        public static string PlanStarted() { return "The plan has started."; }
        public static string Processing() { return "Processing..."; }
        public static string ScheduleDisabled() { return "Schedule turned off."; }
        public static string ShowPlanNotSpecified() { return "The plan name (-name) or ID (-id) is not given."; }
        public static string SourcesChanged() { return "Sources changed:"; }
        public static string SourcesHeader() { return "Sources:"; }
        public static string TrialEmailRequired() { return "A valid e-mail address is needed for a trial (-email)."; }
        public static string TrialUnavailable() { return "The trial period has ended; no new trial can be requested."; }
        public static string UnknownAttributes() { return "unknown"; }
    }
}
