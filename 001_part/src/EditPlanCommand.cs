/*
 * Edits an existing backup plan, reusing BackupPlanCommand's parser and setting logic.
 * BuildCommand takes the base parser, removes its account option and inserts plan-ID, rename,
 * no-encryption and no-schedule options. RunBackupCommand parses the arguments, validates them
 * with HasRequiredAccount and finds the plan by ID or name. It then resolves an optional new
 * account and applies the changes with ApplySchedule before saving and, optionally, starting the
 * plan. State passes through static CommandBase fields (Parser, CurrentPlan, SelectedConnection,
 * PlanItems), so BuildCommand must run before the other methods read these options.
 */
using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using Plan = TorbeRo.Backup.Engine.Plan.Plan;

public class EditPlanCommand : BackupPlanCommand
{
    /// <summary>
    /// These option fields stay null until BuildCommand assigns them.
    /// </summary>
    protected static CommandOption PlanIdOption;
    protected static CommandOption PlanNameOption;
    protected static CommandOption NoEncryptionOption;
    protected static CommandOption NoScheduleOption;

    public static new CommandOption CreateNamedOption()
    {
        return new CommandOption(AppStrings.Messages.EditPlanCommandName(), AppStrings.Messages.EditPlanCommandDescription());
    }

    public static new CommandParser BuildCommand()
    {
        // Account changes for an edit come through AccountIdOption and AccountNameOption in
        // RunBackupCommand, not the base account option.
        CommandParser c = BackupPlanCommand.BuildCommand();
        c.Remove(BackupPlanCommand.AccountOption);
        PlanIdOption = new CommandOption(AppStrings.Messages.IdParam(), AppStrings.Messages.PlanIdDescription());
        // Insert positions are relative to existing options: the ID goes at index 1, the rename
        // option before folders, no-encryption right after compression, and no-schedule before
        // start-now.
        c.Add(1, PlanIdOption);
        PlanNameOption = new CommandOption(AppStrings.Messages.NewNameParam(), AppStrings.Messages.RenamePlanDescription());
        c.Add(c.IndexOf(CommandBase.FoldersOption), PlanNameOption);
        NoEncryptionOption = new CommandOption(AppStrings.Messages.NoEncryptionParam(), AppStrings.Messages.NoEncryptionDescription(), true);
        c.Add(c.IndexOf(CommandBase.CompressionOption) + 1, NoEncryptionOption);
        NoScheduleOption = new CommandOption(AppStrings.Messages.NoScheduleParam(), AppStrings.Messages.NoScheduleDescription(), true);
        c.Add(c.IndexOf(BackupPlanCommand.StartNowOption), NoScheduleOption);
        return c;
    }

    /// <summary>
    /// Despite its name, this checks that a plan name or ID was given and that include and exclude
    /// filters are not both set. Only then does it build PlanItems from the files and folders
    /// options. On failure it prints the error and returns false.
    /// </summary>
    public static new bool HasRequiredAccount()
    {
        if (!BackupPlanCommand.NameOption.IsValid() && !PlanIdOption.IsValid())
        {
            ConsoleOutput2.WriteError(AppStrings.Messages.PlanNameOrIdNotSpecified(), new string[0]);
            return false;
        }

        if (CommandBase.IncludeFilterOption.IsValid() && CommandBase.ExcludeFilterOption.IsValid())
        {
            ConsoleOutput2.WriteError(AppStrings.Messages.IncludeExcludeConflict(), new string[0]);
            return false;
        }

        CommandBase.PlanItems = ConnectionResolver.BuildPlanItems(CommandBase.FilesOption, CommandBase.FoldersOption);
        return true;
    }

    /// <summary>
    /// Applies all edits to CurrentPlan. Any parser or output errors stop it before anything is
    /// changed. Sources are replaced as a whole, and only when at least one item was built.
    /// </summary>
    public static new bool ApplySchedule()
    {
        if (CommandBase.Parser.ErrorCount > 0 || ConsoleOutput2.ErrorCount > 0)
        {
            Console.WriteLine(AppStrings.Messages.ParseErrorsFormat(), CommandBase.Parser.ErrorCount + ConsoleOutput2.ErrorCount);
            return false;
        }

        if (PlanNameOption.IsValid())
        {
            CommandBase.CurrentPlan.Name = PlanNameOption.Value;
            ConsoleOutput.WriteLine(string.Format(AppStrings.Messages.PlanRenamed(), CommandBase.CurrentPlan.Name));
        }

        if (CommandBase.SelectedConnection != null)
        {
            CommandBase.CurrentPlan.ConnectionID = CommandBase.SelectedConnection.ID;
            ConsoleOutput.WriteLine(string.Format(AppStrings.Messages.AccountChanged(), CommandBase.CurrentPlan.ConnectionID));
        }

        if (CommandBase.PlanItems != null && CommandBase.PlanItems.Count > 0)
        {
            CommandBase.CurrentPlan.Items = CommandBase.PlanItems;
            ConsoleOutput.WriteLine(AppStrings.Messages.SourcesChanged());
            foreach (PlanItem item in CommandBase.PlanItems)
            {
                ConsoleOutput.WriteLine(AppStrings.Messages.PathPrefix() + item.Path);
            }
        }

        // The existing filter list is cleared whenever either filter option is given, before
        // ApplyCommonSettings runs.
        if (CommandBase.IncludeFilterOption.IsValid() || CommandBase.ExcludeFilterOption.IsValid())
        {
            CommandBase.CurrentPlan.BackupFilter.Filters.Clear();
        }

        BackupPlanCommand.ApplyActionsAndNotifications();
        CommandBase.ApplyCommonSettings();

        // Applied after ApplyCommonSettings, so this false is the last write to UseEncryption in
        // this method.
        if (NoEncryptionOption.IsValid())
        {
            CommandBase.CurrentPlan.UseEncryption = false;
            ConsoleOutput.WriteLine(AppStrings.Messages.EncryptionDisabled());
        }

        // The no-schedule option is handled after the base schedule step, so when both are given
        // the schedule ends up disabled.
        BackupPlanCommand.ApplySchedule();

        if (NoScheduleOption.IsValid())
        {
            CommandBase.CurrentPlan.Schedule.Enabled = false;
            ConsoleOutput.WriteLine(AppStrings.Messages.ScheduleDisabled());
        }

        if (CommandBase.CurrentPlan.Schedule.Enabled)
        {
            ConsoleOutput.WriteLine(AppStrings.Messages.ScheduleEnabled(), new object[] { CommandBase.CurrentPlan.Schedule });
        }

        return true;
    }

    public static new void RunBackupCommand(string[] args)
    {
        CommandBase.HelpText = AppStrings.Messages.EditPlanHelp() + Environment.NewLine + Environment.NewLine +
                               AppStrings.Messages.EditPlanHelpExamples() + Environment.NewLine;
        CommandBase.Parser = BuildCommand();
        CommandBase.Parser.Name = CommandBase.HelpText;
        CommandBase.Parser.Add(ConsoleOutput.CreateOutputOption());
        CommandBase.HelpOption = new CommandOption(AppStrings.Messages.HelpParam(), AppStrings.Messages.EditPlanHelpDescription());
        CommandBase.HelpOption.Alias.Add(AppStrings.Messages.QuestionAlias());
        CommandBase.HelpOption.Alias.Add(AppStrings.Messages.HelpAlias());
        CommandBase.HelpOption.Alias.Add(AppStrings.Messages.QAlias());
        CommandBase.HelpOption.Alias.Add(AppStrings.Messages.HAlias());
        CommandBase.Parser.Add(CommandBase.HelpOption);
        string exampleTitle = AppStrings.Messages.ExampleTitle();
        CommandBase.Parser.Examples.Add(new KeyValue(exampleTitle, AppStrings.Messages.ExampleText()));
        CommandBase.Parser.Parse(args);
        // Parsing must finish before the help check, and the command stops when that check returns
        // true.
        if (CommandBase.CommandHelpShowed(args))
        {
            return;
        }

        if (!HasRequiredAccount())
        {
            return;
        }

        // Only after validation succeeds is the shared proxy setting applied, ahead of the plan
        // search.
        EngineSettings.Instance.Proxer.SetCommonProxy();
        // Only objects of type Plan are considered. When an ID is given, names are never compared,
        // and a malformed ID matches no plan.
        foreach (BasePlan p in PlanStore.GetAll())
        {
            if (p is Plan)
            {
                if (PlanIdOption.IsValid())
                {
                    Guid planId;
                    if (!Guid.TryParse(PlanIdOption.Value, out planId) || !p.ID.Equals(planId))
                    {
                        continue;
                    }
                    CommandBase.CurrentPlan = (Plan)p;
                    break;
                }

                // With no ID given, names are compared ignoring case under invariant culture, and
                // the first match wins.
                if (p.Name.Equals(BackupPlanCommand.NameOption.Value, StringComparison.InvariantCultureIgnoreCase))
                {
                    CommandBase.CurrentPlan = (Plan)p;
                    break;
                }
            }
        }
        
        if (CommandBase.CurrentPlan == null)
        {
            ConsoleOutput2.WriteError(AppStrings.Messages.PlanNotFound(), new string[] { PlanIdOption.IsValid() ? PlanIdOption.Value : BackupPlanCommand.NameOption.Value });
            return;
        }

        // The account is looked up only when an account option is given. A null result leaves
        // SelectedConnection null, and ApplySchedule then keeps the plan's current account.
        if (CommandBase.AccountIdOption.IsValid() || CommandBase.AccountNameOption.IsValid())
        {
            CommandBase.SelectedConnection = ConnectionResolver.FindConnectionByIdOrName(CommandBase.AccountNameOption, CommandBase.AccountIdOption);
        }

        // If ApplySchedule fails or throws, the plan may already be partly changed in memory, but
        // PlanStore.Save is skipped.
        try
        {
            if (!ApplySchedule())
            {
                return;
            }
        }
        catch (Exception ex)
        {
            ConsoleOutput2.WriteError(ex.Message, new string[0]);
            return;
        }

        // Saving comes before the optional start, so the started plan runs with the edited
        // settings.
        PlanStore.Save(CommandBase.CurrentPlan);
        Console.WriteLine(AppStrings.Messages.PlanModified());
        if (BackupPlanCommand.StartNowOption.IsValid())
        {
            CommandBase.CurrentPlan.Start(false, false);
            ConsoleOutput.WriteLine(AppStrings.Messages.BackupStarted());
            ConsoleOutput.WriteLine(AppStrings.Messages.Processing());
        }
    }

    public EditPlanCommand()
    {
    }
}
