/*
 * Builds the command-line parser for creating a backup plan and turns the parsed options into a
 * saved Plan. RunBackupCommand builds the options and parses the arguments. It then either copies
 * an existing plan found by name or starts a fresh one, resolves the connection, validates, and
 * calls ConfigurePlan. ConfigurePlan sets the name, connection and items, then
 * ApplyActionsAndNotifications, the common settings and ApplySchedule write onto the static plan
 * field. The option fields are static and stay null until BuildCommand assigns them, so every
 * other method here depends on BuildCommand having run first. Errors thrown while configuring end
 * the command before the plan is saved.
 */
using System;
using System.Collections.Generic;
using TorbeRo.Backup.CommandLine.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Backup.Engine.Utils.Options;
using TorbeRo.Base;
using TorbeRo.Base.Encryption;
using TorbeRo.Base.Schedule;

/// <summary>
/// Command that creates a backup plan
/// </summary>
public class BackupPlanCommand : CommandBase
{
    protected const string FirstLabel = "First";
    protected const string SecondLabel = "Second";
    protected const string ThirdLabel = "Third";
    protected const string FourthLabel = "Fourth";
    protected const string PenultimateLabel = "Penultimate";
    protected const string LastLabel = "Last";

    /// <summary>
    /// Shared by every method of this class; BuildCommand creates each option afresh, so
    /// HasRequiredAccount, ApplySchedule, ApplyActionsAndNotifications and ConfigurePlan must only
    /// be called after it.
    /// </summary>
    protected static CommandOption NameOption;
    protected static CommandOption AccountOption;
    protected static CommandOption ScheduleOption;
    protected static CommandOption OnceDateOption;
    protected static CommandOption DayOfMonthOption;
    protected static CommandOption WeekDaysOption;
    protected static CommandOption WeekNumberOption;
    protected static CommandOption StartNowOption;
    protected static CommandOption SavePlanOption;
    protected static CommandOption DeleteLocalOption;
    protected static CommandOption PreCommandOption;
    protected static CommandOption PreTerminateOption;
    protected static CommandOption PostCommandOption;
    protected static CommandOption PostRunOption;
    protected static CommandOption NotifyOption;
    protected static CommandOption ReportOption;
    protected static CommandOption EventLogOption;

    /// <summary>
    /// Get Add command
    /// </summary>
    /// <returns></returns>
    public static CommandOption CreateNamedOption()
    {
        // Returns a standalone option with the add command's name and description, separate from
        // the parser that BuildCommand returns.
        var parameter = new CommandOption(Resources.CommandName_Add, Resources.AddCommandDescription);
        return parameter;
    }

    /// <summary>
    /// Register Add command
    /// </summary>
    public static CommandParser BuildCommand()
    {
        // Starts from the parser CreateParser returns, so the options it already holds stay and
        // the plan options below are added alongside them.
        var parameters = CommandBase.CreateParser();

        NameOption = new CommandOption(Resources.CommandName_Name, Resources.NameParameterDescription);
        // NameOption and AccountOption are inserted at positions 0 and 1, ahead of whatever
        // CreateParser added, while every later option is appended to the end.
        parameters.Insert(0, NameOption);

        AccountOption = new CommandOption(Resources.CommandName_Account, Resources.AccountParameterDescription);
        AccountOption.PositionalNames.Add(Resources.CommandName_AccountShort);
        parameters.Insert(1, AccountOption);

        ScheduleOption = new CommandOption(Resources.CommandName_RepeatingPeriod, Resources.NewPlanParameters_RegisterAddCommand_Repeating_period_parameter, Resources.RepeatingPeriodValues);
        parameters.Add(ScheduleOption);

        // The description is filled with the current date-and-time and time strings in the local
        // short formats, so the help text varies with when and where the parser is built.
        OnceDateOption = new CommandOption(Resources.CommandName_Time, string.Format(Resources.NewPlanParameters_RegisterAddCommand_Task_scheduler_parameter, DateTime.Now.ToShortDateString() + Resources.DateTimeSeparator + DateTime.Now.ToShortTimeString(), DateTime.Now.ToShortTimeString()));
        parameters.Add(OnceDateOption);

        DayOfMonthOption = new CommandOption(Resources.CommandName_MonthDay, Resources.MonthDayParameterDescription);
        parameters.Add(DayOfMonthOption);

        WeekDaysOption = new CommandOption(Resources.CommandName_WeekDay, Resources.NewPlanParameters_RegisterAddCommand_Week_day_parameter);
        parameters.Add(WeekDaysOption);

        WeekNumberOption = new CommandOption(Resources.CommandName_WeekPeriod, Resources.NewPlanParameters_RegisterAddCommand_Week_period_parameter, Resources.WeekPeriodValues);
        parameters.Add(WeekNumberOption);

        SavePlanOption = new CommandOption(Resources.CommandName_SavePlanInCloud, Resources.SavePlanInCloudParameterDescription, Resources.YesNoValues);
        parameters.Add(SavePlanOption);

        DeleteLocalOption = new CommandOption(Resources.CommandName_Delete, Resources.NewPlanParameters_RegisterAddCommand_Delete_parameter);
        parameters.Add(DeleteLocalOption);

        PreCommandOption = new CommandOption(Resources.CommandName_PreCommand, Resources.EditPlanParameters_RegisterAddCommand_Pre_operation_command_parameter);
        parameters.Add(PreCommandOption);

        PreTerminateOption = new CommandOption(Resources.CommandName_PreInterrupt, Resources.PreInterruptCommandParameterDescription, Resources.YesNoValues);
        parameters.Add(PreTerminateOption);

        PostCommandOption = new CommandOption(Resources.CommandName_PostCommand, Resources.EditPlanParameters_RegisterAddCommand_Post_operation_command_parameter);
        parameters.Add(PostCommandOption);

        PostRunOption = new CommandOption(Resources.CommandName_PostInterrupt, Resources.PostInterruptCommandParameterDescription, Resources.YesNoValues);
        parameters.Add(PostRunOption);

        NotifyOption = new CommandOption(Resources.CommandName_SendNotification, Resources.NewPlanParameters_RegisterAddCommand_Send_notification_parameter, Resources.NotificationValues);
        parameters.Add(NotifyOption);

        ReportOption = new CommandOption(Resources.CommandName_SendReport, Resources.NewPlanParameters_RegisterAddCommand_Send_report_parameter, Resources.YesNoValues);
        parameters.Add(ReportOption);

        EventLogOption = new CommandOption(Resources.CommandName_LogToEventLog, Resources.NewPlanParameters_RegisterAddCommand_Log_to_event_log_parameter, Resources.NotificationValues);
        parameters.Add(EventLogOption);

        StartNowOption = new CommandOption(Resources.CommandName_RunImmediately, Resources.NewPlanParameters_RegisterAddCommand_Run_plan_immediately);
        // With IsValueRequired false this is a bare flag; RunBackupCommand only checks its
        // presence through Exist.
        StartNowOption.IsValueRequired = false;
        parameters.Add(StartNowOption);

        return parameters;
    }

    /// <summary>
    /// Checks that a plan name or an account is given
    /// </summary>
    public static bool HasRequiredAccount()
    {
        // At least one of the two must be present; with neither, an error is printed and false is
        // returned without running the base validation.
        if (!NameOption.Exist && !AccountOption.Exist)
        {
            ConsoleOutput2.WriteError(Resources.AddPlan_NameOrAccountRequiredError, new string[0]);
            return false;
        }
        return CommandBase.ValidateOptions();
    }

    /// <summary>
    /// Initializes plan schedule based on the command line
    /// </summary>
    protected static void ApplySchedule()
    {
        // A repeating period takes precedence: the method returns after the switch, so a time
        // option given alongside it supplies only its hour and minute.
        if (ScheduleOption.Exist)
        {
            // Hour and minute come from the time option for every repeating kind, and seconds are
            // zeroed; a time of 14:35:50 stores 14, 35 and 0.
            DateTime time = OnceDateOption.DateTimeValue;
            plan.Schedule.Hour = time.Hour;
            plan.Schedule.Minutes = time.Minute;
            plan.Schedule.Seconds = 0;

            // A value matching no case leaves RecurType unchanged, yet the schedule is still
            // enabled after the switch.
            switch (ScheduleOption.Value)
            {
                case CommandDaily:
                    {
                        plan.Schedule.RecurType = RecurType.Daily;
                    }
                    break;

                case CommandWeekly:
                    {
                        plan.Schedule.RecurType = RecurType.Weekly;

                        // Days are added in Sunday-to-Saturday order whatever order was typed,
                        // each test being a substring check; a value containing the Monday and
                        // Friday tokens yields Monday, Friday, and one with no recognised token
                        // yields an empty list.
                        List<DayOfWeek> days = new List<DayOfWeek>();
                        if (WeekDaysOption.Exist)
                        {
                            if (WeekDaysOption.Value.Contains(Resources.Command_Sun))
                            {
                                days.Add(DayOfWeek.Sunday);
                            }
                            if (WeekDaysOption.Value.Contains(Resources.Command_Mon))
                            {
                                days.Add(DayOfWeek.Monday);
                            }
                            if (WeekDaysOption.Value.Contains(Resources.Command_Tue))
                            {
                                days.Add(DayOfWeek.Tuesday);
                            }
                            if (WeekDaysOption.Value.Contains(Resources.Command_Wed))
                            {
                                days.Add(DayOfWeek.Wednesday);
                            }
                            if (WeekDaysOption.Value.Contains(Resources.Command_Thu))
                            {
                                days.Add(DayOfWeek.Thursday);
                            }
                            if (WeekDaysOption.Value.Contains(Resources.Command_Fri))
                            {
                                days.Add(DayOfWeek.Friday);
                            }
                            if (WeekDaysOption.Value.Contains(Resources.Command_Sat))
                            {
                                days.Add(DayOfWeek.Saturday);
                            }
                        }
                        else
                        {
                            // Without a week-day option a weekly plan runs on all seven days.
                            days.Add(DayOfWeek.Sunday);
                            days.Add(DayOfWeek.Monday);
                            days.Add(DayOfWeek.Tuesday);
                            days.Add(DayOfWeek.Wednesday);
                            days.Add(DayOfWeek.Thursday);
                            days.Add(DayOfWeek.Friday);
                            days.Add(DayOfWeek.Saturday);
                        }
                        plan.Schedule.WeekDays = days;
                    }
                    break;

                case CommandMonthly:
                    {
                        plan.Schedule.RecurType = RecurType.Monthly;
                        // Monthly takes a single weekday: the checks run Sunday to Saturday and
                        // stop at the first token found, so a value naming Friday and Monday sets
                        // Monday. With no option or no token found, DayOfWeek keeps its prior
                        // value.
                        if (WeekDaysOption.Exist)
                        {
                            if (WeekDaysOption.Value.Contains(Resources.Command_Sun))
                            {
                                plan.Schedule.DayOfWeek = DayOfWeek.Sunday;
                            }
                            else if (WeekDaysOption.Value.Contains(Resources.Command_Mon))
                            {
                                plan.Schedule.DayOfWeek = DayOfWeek.Monday;
                            }
                            else if (WeekDaysOption.Value.Contains(Resources.Command_Tue))
                            {
                                plan.Schedule.DayOfWeek = DayOfWeek.Tuesday;
                            }
                            else if (WeekDaysOption.Value.Contains(Resources.Command_Wed))
                            {
                                plan.Schedule.DayOfWeek = DayOfWeek.Wednesday;
                            }
                            else if (WeekDaysOption.Value.Contains(Resources.Command_Thu))
                            {
                                plan.Schedule.DayOfWeek = DayOfWeek.Thursday;
                            }
                            else if (WeekDaysOption.Value.Contains(Resources.Command_Fri))
                            {
                                plan.Schedule.DayOfWeek = DayOfWeek.Friday;
                            }
                            else if (WeekDaysOption.Value.Contains(Resources.Command_Sat))
                            {
                                plan.Schedule.DayOfWeek = DayOfWeek.Saturday;
                            }
                        }

                        if (WeekNumberOption.Exist)
                        {
                            // Week positions are compared whole and case-insensitively under the
                            // invariant culture; a value matching none leaves WeekNumber
                            // unchanged.
                            if (WeekNumberOption.Value.Equals(Resources.Command_First, StringComparison.InvariantCultureIgnoreCase))
                            {
                                plan.Schedule.WeekNumber = WeekNumber.First;
                            }
                            else if (WeekNumberOption.Value.Equals(SecondLabel, StringComparison.InvariantCultureIgnoreCase))
                            {
                                plan.Schedule.WeekNumber = WeekNumber.Second;
                            }
                            else if (WeekNumberOption.Value.Equals(Resources.Command_Third, StringComparison.InvariantCultureIgnoreCase))
                            {
                                plan.Schedule.WeekNumber = WeekNumber.Third;
                            }
                            else if (WeekNumberOption.Value.Equals(Resources.Command_Fourth, StringComparison.InvariantCultureIgnoreCase))
                            {
                                plan.Schedule.WeekNumber = WeekNumber.Fourth;
                            }
                            else if (WeekNumberOption.Value.Equals(Resources.Command_Fifth, StringComparison.InvariantCultureIgnoreCase))
                            {
                                plan.Schedule.WeekNumber = WeekNumber.Fifth;
                            }
                            else if (WeekNumberOption.Value.Equals(Resources.Command_Last, StringComparison.InvariantCultureIgnoreCase))
                            {
                                plan.Schedule.WeekNumber = WeekNumber.Last;
                            }
                        }

                        // In the monthly case the day of month is stored as given, without the 1
                        // to 31 check that the day-of-month case applies.
                        if (DayOfMonthOption.Exist)
                        {
                            plan.Schedule.DayOfMonth = DayOfMonthOption.IntValue;
                        }
                    }
                    break;

                case CommandDayOfMonth:
                    {
                        plan.Schedule.RecurType = RecurType.DayOfMonth;
                        // This kind requires the day option; the exception is caught in
                        // RunBackupCommand, which prints its message and returns before saving.
                        if (!DayOfMonthOption.Exist)
                        {
                            throw new Exception(Resources.DayOfMonthNotSpecifiedError);
                        }

                        int monthDay = DayOfMonthOption.IntValue;
                        // Accepts 1 through 31 inclusive; 0 or 32 throws, so nothing is saved.
                        if (monthDay < 1 || monthDay > 31)
                        {
                            throw new Exception(Resources.NewPlanParameters_InitializeSchedule_Invalid_day_of_month_value___1__31____Defaulting_to_1);
                        }
                        plan.Schedule.DayOfMonth = monthDay;
                    }
                    break;

                // The continuous and real-time values both produce the same Continuous recurrence.
                case CommandContinuous:
                case CommandRealTime:
                    {
                        plan.Schedule.RecurType = RecurType.Continuous;
                    }
                    break;
            }

            // No path in this method sets Enabled to false, so a copied plan keeps its schedule
            // state when no schedule option is given.
            plan.Schedule.Enabled = true;
            return;
        }

        // Reached only without a repeating period: a lone time option makes a one-time schedule at
        // that full date and time.
        if (OnceDateOption.Exist)
        {
            plan.Schedule.RecurType = RecurType.Once;
            plan.Schedule.OnceDate = OnceDateOption.DateTimeValue;
            plan.Schedule.Enabled = true;
        }
    }

    /// <summary>
    /// Initializes storage, pre and post actions and notification settings for plan based on the command line
    /// </summary>
    protected static void ApplyActionsAndNotifications()
    {
        // Left untouched when absent, so a copied plan keeps the source's cloud-saving choice.
        if (SavePlanOption.Exist)
        {
            plan.SavePlanInCloud = SavePlanOption.BoolValue;
        }

        // Deletion mirroring needs both the option and a value, which goes to
        // DeleteIfDeletedLocallyAfter; otherwise it is turned off, even on a copied plan that had
        // it on.
        if (DeleteLocalOption.Exist && DeleteLocalOption.HasValue)
        {
            plan.DeleteCloudVersionIfDeletedLocally = true;
            plan.DeleteIfDeletedLocallyAfter = DeleteLocalOption.IntValue;
        }
        else
        {
            plan.DeleteCloudVersionIfDeletedLocally = false;
        }

        //PreCommand
        if (PreCommandOption.Exist)
        {
            // A new pre-action object replaces any copied from the source plan, so properties not
            // set below take the defaults of a fresh BackupActionPre.
            plan.Actions.Pre = new BackupActionPre();
            plan.Actions.Pre.Enabled = true;
            plan.Actions.Pre.FullCommandLine = PreCommandOption.Value;
            // Terminating on failure is the default; the interrupt option's boolean is inverted,
            // so a true value stores TerminateOnFailure as false.
            bool willTerminateOnFailure = true;
            if (PreTerminateOption.Exist)
            {
                willTerminateOnFailure = !PreTerminateOption.BoolValue;
            }

            plan.Actions.Pre.TerminateOnFailure = willTerminateOnFailure;
        }
        else
        {
            // Without the option, an existing pre-action is disabled rather than removed, keeping
            // its command line.
            if (plan.Actions.Pre != null)
            {
                plan.Actions.Pre.Enabled = false;
            }
        }

        //PostCommand
        if (PostCommandOption.Exist)
        {
            plan.Actions.Post = new BackupActionPost();
            plan.Actions.Post.Enabled = true;
            plan.Actions.Post.FullCommandLine = PostCommandOption.Value;
            // By default the post-action is skipped when the backup fails; the option's boolean is
            // stored as given.
            var willRunOnBackupFailure = false;
            if (PostRunOption.Exist)
            {
                willRunOnBackupFailure = PostRunOption.BoolValue;
            }

            plan.Actions.Post.RunOnBackupFailure = willRunOnBackupFailure;
        }
        else
        {
            // As with the pre-action, an existing post-action is only disabled, not removed.
            if (plan.Actions.Post != null)
            {
                plan.Actions.Post.Enabled = false;
            }
        }

        // Both flags start false and are always written to the plan below, so unlike the event-log
        // settings, email notification on a copied plan is cleared unless the option is passed
        // again.
        bool sendNotification = false;
        bool sendReportOnlyOnError = false;

        if (NotifyOption.Exist)
        {
            // The fails-only value sets both flags and yes sets only sending; any other value,
            // including no, leaves both false.
            switch (NotifyOption.Value)
            {
                case AddCommand_SendReportSwitch_OnlyWhenFails:
                    {
                        sendNotification = true;
                        sendReportOnlyOnError = true;
                    }
                    break;
                case CommandYes:
                    {
                        sendNotification = true;
                    }
                    break;
            }
        }

        if (sendNotification)
        {
            // These checks only print errors; the notification flags are still stored and the plan
            // is still saved.
            if (!LicenseChecker.IsMSP && String.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.Email))
            {
                ConsoleOutput2.WriteError(Resources.NewPlanParameters_InitializeSchedule_Unable_to_send_email_reports_without_email_notification_settings_, new string[0]);
            }
            if (LicenseChecker.IsCustomMailServer && String.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.Server))
            {
                ConsoleOutput2.WriteError(Resources.NewPlanParameters_InitializeSchedule_Unable_to_send_email_reports_without_notification_server_settings_, new string[0]);
            }
        }

        if (plan.Notification == null)
        {
            plan.Notification = new TorbeRo.Backup.Engine.Utils.NotificationSettings();
        }

        plan.Notification.SendNotification = sendNotification;
        plan.Notification.OnlyOnFailure = sendReportOnlyOnError;

        // GenerateReport changes only when the option is present and its value passes IsValid;
        // otherwise the previous setting stays.
        if (ReportOption.Exist && ReportOption.IsValid(true))
        {
            plan.Notification.GenerateReport = ReportOption.BoolValue;
        }

        if (plan.WindowsEventLogNotification == null)
        {
            plan.WindowsEventLogNotification = new TorbeRo.Backup.Engine.Utils.WindowsEventLogNotificationSettings();
        }

        // An absent event-log option leaves the existing settings in place. The no value clears
        // SendNotification but leaves OnlyOnFailure at its prior value.
        if (EventLogOption.Exist)
        {
            switch (EventLogOption.Value)
            {
                case AddCommand_SendReportSwitch_OnlyWhenFails:
                    {
                        plan.WindowsEventLogNotification.SendNotification = true;
                        plan.WindowsEventLogNotification.OnlyOnFailure = true;
                    }
                    break;
                case CommandYes:
                    {
                        plan.WindowsEventLogNotification.SendNotification = true;
                        plan.WindowsEventLogNotification.OnlyOnFailure = false;
                    }
                    break;
                case CommandNo:
                    {
                        plan.WindowsEventLogNotification.SendNotification = false;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Initializes Plan data structure based on the command line
    /// </summary>
    /// <returns>true if plan is configured</returns>
    public static bool ConfigurePlan()
    {
        // The name is overwritten only when given; otherwise the plan keeps whatever name it
        // already holds.
        if (NameOption.Exist)
        {
            plan.Name = NameOption.Value;
        }

        // connection must already be set by RunBackupCommand, from the copied plan or from the
        // account options; when copying, items is the copy's own list, so this assignment is a
        // no-op for it.
        plan.ConnectionID = connection.ID;
        plan.Items = items;

        // ApplySchedule runs last so the Enabled check reads what it set; on a copied plan,
        // Enabled may already be true from the source even when no schedule option was given.
        ApplyActionsAndNotifications();
        CommandBase.ApplyCommonSettings();
        ApplySchedule();

        if (plan.Schedule.Enabled)
        {
            string message = Resources.Execute_New_plan_has_been_created_with_schedule;
            ConsoleOutput.WriteAll(message, new object[] { plan.Schedule });
        }
        // Every path that finishes returns true; failures surface as exceptions instead, which the
        // caller catches.
        return true;
    }

    /// <summary>
    /// Processes the command that creates a plan
    /// </summary>
    /// <param name="args">arguments to the program</param>
    public static void RunBackupCommand(string[] args)
    {
        parameterDescription = Resources.AddCommandParameterDescription + Environment.NewLine + Environment.NewLine +
                               Resources.NewPlanParameters_InitializePlanCommandLine_Plans_are_listed_in_the_following_table_ + Environment.NewLine;

        parameters = BuildCommand();
        parameters.Description = parameterDescription;
        // The shared connection parameters join the same parser, so one Parse call reads them with
        // the plan options.
        parameters.Add(ConsoleOutput.GetAddConnectionParameters());

        // Besides its own name, the help option answers to four alternative positional names.
        helpParameter = new CommandOption(Resources.CommandName_PowerShellHelp, Resources.AddCommandShowHelpParameterDescription);
        helpParameter.PositionalNames.Add(HelpLongName);
        helpParameter.PositionalNames.Add(HelpShortName);
        helpParameter.PositionalNames.Add(QuestionMarkCommand);
        helpParameter.PositionalNames.Add(QuestionMarkCommandMs);
        parameters.Add(helpParameter);

        string example = Resources.AddCommandExample;
        parameters.Examples.Add(new KeyValue(example, Resources.AddCommandExampleDescription));
        // Parsing and the help check come before any engine work, so asking for help touches
        // neither the plan store nor the settings.
        parameters.Parse(args);

        if (ShowHelpIfRequested(args))
        {
            return;
        }

        EngineSettings.Instance.Proxer.Initialize();

        if (AccountOption.Exist)
        {
            // AccountOption's value is looked up as a plan name; the item found must be a Plan,
            // and a copy of it becomes the new plan, reusing the source's connection and items.
            BasePlan sourcePlan = PlanStore.FindByName(AccountOption.Value);
            if (sourcePlan == null)
            {
                ConsoleOutput2.WriteError(Resources.AddPlan_PlanNotFoundError, new string[] { AccountOption.Value });
                return;
            }
            if (!(sourcePlan is Plan))
            {
                ConsoleOutput2.WriteError(Resources.AddPlan_SelectedItemIsNotPlanError, new string[0]);
                return;
            }
            plan = (Plan)sourcePlan.CreatePlanCopy();
            connection = sourcePlan.GetActualConnection();
            items = plan.Items;
        }
        else
        {
            // A fresh plan starts with its encryption algorithm set to None, through the
            // IEncryptionSettings interface.
            plan = new Plan();
            ((IEncryptionSettings)plan).EncryptionAlgorithm = EncryptionAlgorithm.None;
        }

        // Explicit account options replace the connection taken from a copied plan; the resolver
        // prints its own error and returns null when nothing matches.
        if (accountNameParameter.Exist || accountIdParameter.Exist)
        {
            connection = ConnectionResolver.FindConnectionByIdOrName(accountNameParameter, accountIdParameter);
        }

        if (!HasRequiredAccount())
        {
            return;
        }

        // Any exception while configuring, such as the day-of-month checks in ApplySchedule, is
        // printed, and the plan is then not saved.
        try
        {
            ConfigurePlan();
        }
        catch (Exception ex)
        {
            ConsoleOutput2.WriteError(ex.Message, new string[0]);
            return;
        }

        // The plan is stored before the optional immediate start, so it is saved whether or not it
        // is then started.
        PlanStore.Save(plan);
        Console.WriteLine(Resources.AddPlan_PlanCreated);

        if (StartNowOption.Exist)
        {
            plan.Start(false, false);
            ConsoleOutput.WriteAll(Resources.AddPlan_PlanStarted);
            ConsoleOutput.WriteAll(Resources.AddPlan_PlanStartedHint);
        }
    }
}
