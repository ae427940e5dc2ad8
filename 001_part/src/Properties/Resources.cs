namespace TorbeRo.Backup.CommandLine.Properties
{
    /// <summary>
    /// The string table of the command-line tool's commands.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// AddCommandExample spells "-name", "-every" and "-at" itself, so renaming
        /// CommandName_Name, CommandName_RepeatingPeriod or CommandName_Time means changing that
        /// example too.
        /// </summary>
        internal static string CommandName_Account { get { return "account"; } }
        internal static string CommandName_AccountShort { get { return "a"; } }
        internal static string CommandName_Add { get { return "add"; } }
        internal static string CommandName_Database { get { return "database"; } }
        internal static string CommandName_Delete { get { return "delete"; } }
        internal static string CommandName_LogToEventLog { get { return "eventlog"; } }
        internal static string CommandName_MonthDay { get { return "monthday"; } }
        internal static string CommandName_Name { get { return "name"; } }
        internal static string CommandName_PostCommand { get { return "postaction"; } }
        internal static string CommandName_PostInterrupt { get { return "postonfailure"; } }
        internal static string CommandName_PowerShellHelp { get { return "help"; } }
        internal static string CommandName_PreCommand { get { return "preaction"; } }
        internal static string CommandName_PreInterrupt { get { return "precontinue"; } }
        internal static string CommandName_RepeatingPeriod { get { return "every"; } }
        internal static string CommandName_RunImmediately { get { return "runnow"; } }
        internal static string CommandName_SavePlanInCloud { get { return "saveplan"; } }
        internal static string CommandName_SendNotification { get { return "notification"; } }
        internal static string CommandName_SendReport { get { return "report"; } }
        internal static string CommandName_Shrink { get { return "shrink"; } }
        internal static string CommandName_Time { get { return "at"; } }
        internal static string CommandName_WeekDay { get { return "weekday"; } }
        internal static string CommandName_WeekPeriod { get { return "weeknumber"; } }
        /// <summary>
        /// Unlike the command names, this value carries its leading '-', while
        /// CommandName_PowerShellHelp is the bare "help".
        /// </summary>
        internal static string ParameterName_PowerShellHelp { get { return "-help"; } }
        /// <summary>
        /// These are three-letter lower-case day names, Sunday first.
        /// NewPlanParameters_RegisterAddCommand_Week_day_parameter quotes the same spellings and
        /// order, so keep them in step.
        /// </summary>
        internal static string Command_Sun { get { return "sun"; } }
        internal static string Command_Mon { get { return "mon"; } }
        internal static string Command_Tue { get { return "tue"; } }
        internal static string Command_Wed { get { return "wed"; } }
        internal static string Command_Thu { get { return "thu"; } }
        internal static string Command_Fri { get { return "fri"; } }
        internal static string Command_Sat { get { return "sat"; } }
        internal static string Command_First { get { return "first"; } }
        internal static string Command_Third { get { return "third"; } }
        internal static string Command_Fourth { get { return "fourth"; } }
        internal static string Command_Fifth { get { return "fifth"; } }
        internal static string Command_Last { get { return "last"; } }
        internal static string DateTimeSeparator { get { return " "; } }
        /// <summary>
        /// Each of these holds a whole value set as one string joined by '|'. A caller checking a
        /// typed value must split on '|' first, and a new value is added here as '|' plus the word.
        /// </summary>
        internal static string RepeatingPeriodValues { get { return "daily|weekly|monthly|dayofmonth|continuous|realtime"; } }
        internal static string WeekPeriodValues { get { return "first|second|third|fourth|fifth|last"; } }
        internal static string YesNoValues { get { return "yes|no"; } }
        /// <summary>
        /// "errorOnly" keeps its capital O, so a case-sensitive comparison needs that exact
        /// spelling.
        /// </summary>
        internal static string NotificationValues { get { return "yes|errorOnly|no"; } }
        internal static string AccountParameterDescription { get { return "Name of an existing plan whose settings and sources the new plan copies"; } }
        internal static string AddCommandDescription { get { return "Create a file backup plan"; } }
        internal static string AddCommandShowHelpParameterDescription { get { return "Show help for the add command"; } }
        internal static string DatabaseSectionDescription { get { return "Maintain the history database"; } }
        internal static string EditAccount_GetParameter_Edit_account_command { get { return "Edit a storage account"; } }
        internal static string DeleteAccount_GetParameter_Delete_account_command { get { return "Delete storage accounts"; } }
        internal static string EditAccount_Run_accountName_Account_name_to_edit { get { return "Name of the account to edit"; } }
        internal static string EditAccount_Run_newAccountName_Rename_account { get { return "New name of the account"; } }
        internal static string EditPlanParameters_RegisterAddCommand_Post_operation_command_parameter { get { return "Command line to run after the backup"; } }
        internal static string EditPlanParameters_RegisterAddCommand_Pre_operation_command_parameter { get { return "Command line to run before the backup"; } }
        /// <summary>
        /// The range 1-31 is stated here and again in the invalid-day message; keep both in step.
        /// </summary>
        internal static string MonthDayParameterDescription { get { return "Day of the month (1-31)"; } }
        internal static string NameParameterDescription { get { return "Name of the plan"; } }
        internal static string NewPlanParameters_RegisterAddCommand_Delete_parameter { get { return "Delete files from storage this many days after they are deleted locally"; } }
        internal static string NewPlanParameters_RegisterAddCommand_Log_to_event_log_parameter { get { return "Write the result to the Windows event log"; } }
        internal static string NewPlanParameters_RegisterAddCommand_Repeating_period_parameter { get { return "How often the plan runs"; } }
        internal static string NewPlanParameters_RegisterAddCommand_Run_plan_immediately { get { return "Run the plan once it is saved"; } }
        internal static string NewPlanParameters_RegisterAddCommand_Send_notification_parameter { get { return "Send an e-mail notification"; } }
        internal static string NewPlanParameters_RegisterAddCommand_Send_report_parameter { get { return "Attach a detailed report to the notification"; } }
        /// <summary>
        /// This format string has two placeholders, so string.Format needs at least two arguments
        /// here or it throws FormatException.
        /// </summary>
        internal static string NewPlanParameters_RegisterAddCommand_Task_scheduler_parameter { get { return "Time of the run: \"{0}\" for a single run, \"{1}\" with -every"; } }
        /// <summary>
        /// Quotes the spellings of Command_Sun to Command_Sat, comma-separated in the example and
        /// space-separated in the list.
        /// </summary>
        internal static string NewPlanParameters_RegisterAddCommand_Week_day_parameter { get { return "Days of the week, e.g. mon,wed,fri (sun mon tue wed thu fri sat)"; } }
        internal static string NewPlanParameters_RegisterAddCommand_Week_period_parameter { get { return "Week of the month for a monthly schedule"; } }
        internal static string PostInterruptCommandParameterDescription { get { return "Run the post-action also when the backup fails"; } }
        internal static string PreInterruptCommandParameterDescription { get { return "Go on with the backup when the pre-action fails"; } }
        internal static string SavePlanInCloudParameterDescription { get { return "Save the plan's settings in storage too"; } }
        internal static string ShowHelpParameterDescription { get { return "Show help for the database command"; } }
        internal static string ShrinkParameterDescription { get { return "Shrink the history database"; } }
        /// <summary>
        /// The Azure wording here and in strSecretKeyParameterDescription means the same option
        /// carries the account name and the shared key there.
        /// </summary>
        internal static string strAccessKeyParameterDescription { get { return "Access key (Azure: account name)"; } }
        internal static string strAddAccountShowHelpParameterDescription { get { return "Show help for this command"; } }
        internal static string strBackupNameParameterDescription { get { return "Bucket (container) of the account"; } }
        internal static string strBackupPrefixParameterDescription { get { return "Path (prefix) inside the bucket"; } }
        internal static string strSecretKeyParameterDescription { get { return "Secret key (Azure: shared key)"; } }
        internal static string strServicePointParameterDescription { get { return "Service point (address) of an S3-compatible storage"; } }
        internal static string strSslParameterDescription { get { return "Use SSL: yes or no"; } }
        /// <summary>
        /// Takes one argument for {0}. Lines are split by \n rather than Environment.NewLine, and
        /// descriptions are aligned with spaces, so a new command needs padding to the same column.
        /// </summary>
        internal static string strCommandsHelp { get { return "{0} command line. Usage: <command> [options]; <command> -help shows the options of a command.\n\nCommands:\n  plan          list backup plans or run one\n  add           create a file backup plan\n  editplan      edit a file backup plan\n  deleteplan    delete a backup plan\n  showplan      show a backup plan\n  editaccount   edit a storage account\n  delete        delete storage accounts\n  backup        back up directories and buckets of an account\n  list          list what an account holds\n  database      shrink the history database\n  diagnostic    send the logs to support\n  launch        start the installer\n  activate      activate a licence or request a trial\n  reset         release the licence of this computer\n  license       show the licence status\n  status        show this list"; } }
        internal static string DatabaseCommandsHelp { get { return "Usage: database -shrink"; } }
        internal static string strDeleteAccountCommandHelp { get { return "Usage: delete <account name> [<account name>...]"; } }
        internal static string strEditAccountCommandHelp { get { return "Usage: editaccount -target <account name> [-name <new name>] [-key <key>] [-secretkey <key>] [-servicepoint <address>] [-bucket <bucket>] [-path <path>] [-ssl yes|no]"; } }
        /// <summary>
        /// The '|' between -aname and -aid is prose for "either", not a value separator as in
        /// RepeatingPeriodValues.
        /// </summary>
        internal static string AddCommandParameterDescription { get { return "Usage: add -name <plan name> -aname <account name> | -aid <account id> [-account <plan to copy>] [options]"; } }
        internal static string NewPlanParameters_InitializePlanCommandLine_Plans_are_listed_in_the_following_table_ { get { return "Options:"; } }
        /// <summary>
        /// Backslashes are doubled only for C#; the printed example holds single ones.
        /// </summary>
        internal static string AddCommandExample { get { return "add -name Documents -aname MyAccount -folders C:\\Users\\me\\Documents -every daily -at 21:00"; } }
        internal static string AddCommandExampleDescription { get { return "Backs up the Documents folder every day at 21:00"; } }
        internal static string AccountNameNotSpecifiedError { get { return "The account name is not given."; } }
        internal static string AccountNotSpecifiedError { get { return "The account is not given (-aname or -aid)."; } }
        /// <summary>
        /// Texts from here on that hold {0} are format strings: each needs one argument, and a
        /// literal brace in them must be doubled as {{ or }}.
        /// </summary>
        internal static string AddPlan_AccountNotFoundError { get { return "Account not found: {0}"; } }
        internal static string AddPlan_NameOrAccountRequiredError { get { return "The plan name (-name) or a plan to copy (-account) must be given."; } }
        internal static string AddPlan_PlanCreated { get { return "The plan has been created."; } }
        internal static string AddPlan_PlanNotFoundError { get { return "Plan not found: {0}"; } }
        internal static string AddPlan_PlanStarted { get { return "The plan has started."; } }
        internal static string AddPlan_PlanStartedHint { get { return "Use \"plan -list\" to see its status."; } }
        internal static string AddPlan_SelectedItemIsNotPlanError { get { return "Only a file backup plan can be copied."; } }
        internal static string Account_is_successfully_modified { get { return "The account has been changed."; } }
        internal static string DayOfMonthNotSpecifiedError { get { return "The day of the month is not given (-monthday)."; } }
        internal static string DeleteAccount_Run_Account_is_deleted { get { return "Account deleted: {0}"; } }
        internal static string EditAccount_Run_Account_not_found { get { return "Account not found: {0}"; } }
        internal static string Execute_New_plan_has_been_created_with_schedule { get { return "Schedule: {0}"; } }
        internal static string JsonHelpers_PlanItemsFromJson_Invalid_source_ignoring___0_ { get { return "Invalid source, ignored: {0}"; } }
        internal static string JsonHelpers_TryParsePlanItemFromJObject_Invalid_target_ignoring___0_ { get { return "Invalid folder, ignored: {0}"; } }
        /// <summary>
        /// The text states only the valid range; it does not say which value is used instead.
        /// </summary>
        internal static string NewPlanParameters_InitializeSchedule_Invalid_day_of_month_value___1__31____Defaulting_to_1 { get { return "Invalid day of the month; it must be 1 to 31."; } }
        internal static string NewPlanParameters_InitializeSchedule_Unable_to_send_email_reports_without_email_notification_settings_ { get { return "E-mail reports cannot be sent: no e-mail address is set in the notification settings."; } }
        internal static string NewPlanParameters_InitializeSchedule_Unable_to_send_email_reports_without_notification_server_settings_ { get { return "E-mail reports cannot be sent: no mail server is set in the notification settings."; } }
        internal static string strAccountNameIsNotSpecifed { get { return "The account name is not given (-target)."; } }
        internal static string strActivatingLicense { get { return "Activating the licence... "; } }
        internal static string strDiagnostic_log_is_successfully_sent { get { return "The diagnostic logs have been sent."; } }
        internal static string strError { get { return "Error: {0}"; } }
        /// <summary>
        /// These take one argument each and {0} has no format specifier, so the caller decides how
        /// the date looks.
        /// </summary>
        internal static string strLicenseExpiresOn { get { return "Licence expires on: {0}"; } }
        internal static string strLicenseKey { get { return "Licence key: {0}"; } }
        internal static string strLicenseNotForResell { get { return "Not for resale."; } }
        internal static string strLicenseSuccesfullyResetted { get { return "The licence has been reset."; } }
        internal static string strLicenseSuccessfullyActivated { get { return "The licence has been activated."; } }
        internal static string strLicensedTo { get { return "Licensed to: {0}"; } }
        internal static string strMessageServerLimit { get { return "The free edition of {0} backs up this computer only; network paths are skipped."; } }
        internal static string strMessageServerLimitSG { get { return "The free edition of {0} backs up this computer only; network paths need a licence."; } }
        internal static string strOfflineActivation { get { return "Offline activation... "; } }
        internal static string strOfflineRequest { get { return "Offline activation request. "; } }
        internal static string strPleaseSendTheFollowingTo { get { return "Please send the following text to {0}:"; } }
        internal static string strRequestingTrial { get { return "Requesting a trial... "; } }
        internal static string strResettingLicense { get { return "Resetting the licence... "; } }
        internal static string strTrialVersionExpiresOn { get { return "Trial version, expires on: {0}"; } }
        internal static string strTtrialLicenseHasBeenActivated { get { return "The trial licence has been activated."; } }
        /// <summary>
        /// CommandParser.ReportError writes this with Console.WriteLine(format, arg), so {0}
        /// becomes the unknown argument and no second placeholder may be added.
        /// </summary>
        internal static string strUnexpectedArgument { get { return "Unexpected argument: {0}"; } }
    }
}
