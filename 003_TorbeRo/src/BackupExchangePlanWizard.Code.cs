/*
 * Builds a wizard that creates an Exchange backup plan. The constructor adds each step in display
 * order, seeds the steps from the plan passed in, and wires their handlers. Each database step is
 * loaded from the plan's database list whenever it becomes active. The summary text is rebuilt
 * from every step when the summary step becomes active. The summary step's OnCancel handler copies
 * the steps' values back into the same plan object and saves it through PlanManager, so the
 * caller's plan is changed in place. OnConnectionChanged adapts the force-full and archive option
 * steps to the chosen storage account, and a subclass reuses all of this for editing with
 * different texts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using TorbeRo.Wizard;
using TorbeRo.Backup.Console.Wizard.Common;
using TorbeRo.Backup.Console.Wizard.BackupExchange;
using TorbeRo.Backup.Console.Wizard.BackupDatabase;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Backup.Console.Properties;

/// <summary>
/// Steps are kept in fields so the summary and save handlers, which run later, can read them.
/// purgeStep, notificationStep, backupAccountStep, welcomePage and finishStep are not declared here
/// and come from the base class.
/// </summary>
public class BackupExchangePlanWizard : PlanWizardBase
{
    #region - Code -

    private readonly PlanNameStep planNameStep;
    private readonly SelectExchangeDatabases databasesStep;
    private readonly SelectExchangeDatabasesManually manualDatabasesStep;
    private readonly BackupOptionsStep archiveOptionsStep;
    private readonly TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Schedule scheduleOptionsStep;
    private readonly ScheduleFullBackup forceFullStep;
    private readonly PrePostActions actionsStep;
    private readonly Summary summaryStep;
    /// <summary>
    /// The plan the wizard reads its starting values from and writes back into before saving; it is
    /// the same instance the caller passed in.
    /// </summary>
    private readonly BackupExchangePlan ExchangePlan;

    public BackupExchangePlanWizard(BackupExchangePlan plan)
    {
        ExchangePlan = plan;
        // A new plan's one-time run defaults to two hours from now, rounded down to the whole hour
        // because the DateTime constructor drops minutes and seconds: at 14:37 this gives 16:00,
        // or a time on the next day when the addition crosses midnight.
        DateTime time = DateTime.Now.AddHours(2);
        time = new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0);

        // An empty name marks a new plan, so an existing plan keeps its saved one-time date.
        if (string.IsNullOrEmpty(ExchangePlan.Name))
        {
            ExchangePlan.Schedule.OnceDate = time;
        }

        backupWizardControl1.Text = Resources.strCreateBackupExchangePlan;
        welcomePage.Title = Resources.strBackupExchangeWizardTitle;
        welcomePage.Description = Resources.strBackupExchangeWizardDescription;
        welcomePage.Picture = Resources.backupExchangeWelcome;
        backupWizardControl1.AddStep(welcomePage);

        // backupAccountStep, read later by the summary, may be null, which the summary handler
        // checks before using it.
        BackupAccountPage();
        planNameStep = new PlanNameStep();
        planNameStep.PlanNameFormatString = Resources.strBackupExchangePlanName;
        planNameStep.AllowAwsImportExport = false;
        planNameStep.SavePlanInCloud = ExchangePlan.SavePlanInCloud;
        // The name step keeps its own default name unless the plan already has one, as when
        // editing.
        if (!string.IsNullOrEmpty(ExchangePlan.Name))
        {
            planNameStep.PlanName = ExchangePlan.Name;
        }

        backupWizardControl1.AddStep(planNameStep);
        databasesStep = new SelectExchangeDatabases();
        // The preselection is reloaded from the plan each time the step becomes active, not only
        // once here.
        databasesStep.OnActiveStep += delegate(object sender, EventArgs e)
            {
                databasesStep.PreSelectedDatabases = ExchangePlan.Databases;
            };
        // Exactly one of the two database steps is shown, chosen by the engine's manual Exchange
        // mode; the save handler uses databasesStep.ShowStep to decide which step's selection to
        // store.
        databasesStep.ShowStep = !EngineSettings.Instance.ExchangeManualMode;
        backupWizardControl1.AddStep(databasesStep);

        manualDatabasesStep = new SelectExchangeDatabasesManually();
        manualDatabasesStep.OnActiveStep += delegate(object sender, EventArgs e)
        {
            manualDatabasesStep.SelectedDatabases = ExchangePlan.Databases;
        };
        manualDatabasesStep.ShowStep = EngineSettings.Instance.ExchangeManualMode;

        backupWizardControl1.AddStep(manualDatabasesStep);

        archiveOptionsStep = new BackupOptionsStep();
        archiveOptionsStep.SetCompression(ExchangePlan.UseCompression);
        archiveOptionsStep.SetEncryptionEnabled(ExchangePlan.UseEncryption);
        // Algorithm, key size and password are pushed only for encrypted plans; otherwise the step
        // keeps its own defaults for them.
        if (ExchangePlan.UseEncryption)
        {
            archiveOptionsStep.SetEncryptionAlgorithm(ExchangePlan.EncryptionAlgorithm);
            archiveOptionsStep.SetEncryptionKeySize(ExchangePlan.EncryptionKeySize);
            archiveOptionsStep.SetEncryptionPassword(ExchangePlan.EncryptionPassword);
        }

        archiveOptionsStep.SetRrsEnabled(ExchangePlan.UseRRS);
        archiveOptionsStep.SetSseOptions(ExchangePlan.UseServerSideEncryption,
                                         ExchangePlan.SSEKMSKeyID);
        backupWizardControl1.AddStep(archiveOptionsStep);

        purgeStep = new Purge();
        purgeStep.ShowDeleteFilesOption = false;
        purgeStep.ShowDelayPurge = false;
        purgeStep.UseDefaults = ExchangePlan.RetentionUseDefaultSettings;
        // The purge step gets the plan itself as its delete settings, and retention is written
        // back into the plan through SaveDeleteSettings on save.
        purgeStep.DeleteSettings = ExchangePlan;
        backupWizardControl1.AddStep(purgeStep);

        scheduleOptionsStep = new TorbeRo.Backup.Console.Wizard.CreateBackupPlan.Schedule();
        scheduleOptionsStep.ScheduleObject = ExchangePlan.Schedule;
        scheduleOptionsStep.ForceMissed = ExchangePlan.ForceMissedSchedule;
        scheduleOptionsStep.InstantBackupVisible = false;
        backupWizardControl1.AddStep(scheduleOptionsStep);
        forceFullStep = new ScheduleFullBackup();
        forceFullStep.Schedule = ExchangePlan.ForceFullSchedule;
        forceFullStep.UseDiffSizeCondition = ExchangePlan.ForceFullApplyDiffSizeCondition;
        forceFullStep.DiffSizeCondition = ExchangePlan.ForceFullDiffSizeCondition;
        backupWizardControl1.AddStep(forceFullStep);

        actionsStep = new PrePostActions();
        actionsStep.Actions = ExchangePlan.Actions;
        backupWizardControl1.AddStep(actionsStep);

        notificationStep = new DatabaseBackupNotificationStep();
        // The step works on a clone of the global notification settings, cast back to
        // GlobalNotificationSettings, rather than on the engine's own instance.
        notificationStep.NotificationSettings =
            (GlobalNotificationSettings) EngineSettings.Instance.NotificationSettings.Clone();
        notificationStep.NotificationObject = ExchangePlan.Notification;
        notificationStep.IsGenerateDetailedReportVisible = false;
        notificationStep.WindowsEventLogNotificationSettings = ExchangePlan.WindowsEventLogNotification;
        backupWizardControl1.AddStep(notificationStep);

        summaryStep = new Summary();
        // The summary is rebuilt every time the step becomes active, so it reflects edits made on
        // earlier steps. A blank line follows the name and the purge text, and hidden database,
        // purge and action steps are left out.
        summaryStep.OnBecomeActiveStep +=
            delegate(object sender, EventArgs e)
                {
                    System.Text.StringBuilder summary = new System.Text.StringBuilder();
                    // Name
                    summary.AppendLine(planNameStep.SummaryText);
                    summary.AppendLine();

                    if (backupAccountStep != null)
                    {
                        summary.AppendLine(backupAccountStep.SummaryText);
                    }

                    if (databasesStep.ShowStep)
                    {
                        summary.AppendLine(databasesStep.SummaryText);
                    }

                    if (manualDatabasesStep.ShowStep)
                    {
                        summary.AppendLine(manualDatabasesStep.SummaryText);
                    }

                    summary.AppendLine(archiveOptionsStep.SummaryText);
                    if (purgeStep.ShowStep)
                    {
                        summary.AppendLine(purgeStep.SummaryText);
                        summary.AppendLine();
                    }

                    summary.AppendLine(Resources.strSummaryScheduleBackupDatabase);
                    summary.AppendLine(scheduleOptionsStep.SummaryText);
                    summary.AppendLine(forceFullStep.SummaryText);

                    if (actionsStep.ShowStep && !string.IsNullOrEmpty(actionsStep.SummaryText))
                    {
                        // Append, not AppendLine, so the action text gets no line break of its own
                        // before the notification text.
                        summary.Append(actionsStep.SummaryText);
                    }

                    summary.AppendLine(notificationStep.SummaryText);


                    summaryStep.SummaryText = summary.ToString();
                };

        summaryStep.OnCancel += delegate(CancelEventArgs e)
        {
            // Throws before any field is changed when plan editing is not allowed, so nothing is
            // saved.
            if (!TorbeRo.Backup.Product.Resources.AllowBackupPlanEdit)
            {
                throw new Exception(string.Format(Resources.errorBackupIsNowAllowed, TorbeRo.Backup.Product.Resources.ProductPublisher,
                    EngineSettings.SupportEmail));
            }

                    // From here every step's value is copied into the plan in step order, and the
                    // plan is saved only after all of them are set.
                    ExchangePlan.ConnectionID = Connection.ID;
                    ExchangePlan.Name = planNameStep.PlanName;
                    ExchangePlan.SavePlanInCloud = planNameStep.SavePlanInCloud;
                    // Both lists are cleared and rebuilt from the current selection, so databases
                    // deselected in the wizard are dropped.
                    ExchangePlan.Databases.Clear();
                    ExchangePlan.StorageGroups.Clear();
                    // Collects one storage group per distinct name: two selected databases in
                    // group SG1 add a single StorageGroup entry for SG1.
                    Dictionary<string, StorageGroup> groups = new Dictionary<string, StorageGroup>();
                    if (databasesStep.ShowStep)
                    {
                        ExchangePlan.ExchangeVersion = databasesStep.ExchangeVersion.ToString();
                        foreach (IExchangeDatabaseItem database in databasesStep.SelectedDatabases)
                        {
                            // Any database that is not a StandardExchangeDatabase is stored as a
                            // public folder database.
                            DatabaseTypes type = database is StandardExchangeDatabase ? DatabaseTypes.Mailbox : DatabaseTypes.PublicFolder;
                            TorbeRo.Backup.Engine.Plan.Exchange.Database plandb = new TorbeRo.Backup.Engine.Plan.Exchange.Database(database.Name, type);
                            plandb.DataFilePath = database.FilePath;

                            ExchangeDatabaseWithLogs sgdatabase = database as ExchangeDatabaseWithLogs;
                            if (sgdatabase != null)
                            {
                                plandb.LogFolderPath = sgdatabase.LogFolderPath;
                            }

                            StorageGroupDatabase e5Database = database as StorageGroupDatabase;
                            if (e5Database != null)
                            {
                                // The returned group's name links the database to its group entry,
                                // and its IsClustered flag is kept on the first entry made for
                                // that name.
                                var sg = e5Database.GetStorageGroup(null);
                                plandb.StorageGroupName = sg.Name;
                                if (!groups.ContainsKey(sg.Name))
                                {
                                    groups[sg.Name] = new StorageGroup(sg.Name, sg.IsClustered);
                                }
                            }


                            ExchangePlan.Databases.Add(plandb);
                        }

                        ExchangePlan.StorageGroups.AddRange(groups.Values);
                    }
                    else
                    {
                        // Manual mode takes the step's list as the plan's list, and the storage
                        // group list stays empty after the Clear above.
                        ExchangePlan.Databases = manualDatabasesStep.SelectedDatabases;
                    }

                    // A hidden options step turns compression, encryption and RRS off; the
                    // server-side encryption fields keep their previous values.
                    if (!archiveOptionsStep.ShowStep)
                    {
                        ExchangePlan.UseCompression = false;
                        ExchangePlan.UseEncryption = false;
                        ExchangePlan.UseRRS = false;
                    }
                    else
                    {
                        ExchangePlan.UseCompression = archiveOptionsStep.IsCompressionEnabled();
                        ExchangePlan.UseEncryption = archiveOptionsStep.IsEncryptionEnabled();
                        if (ExchangePlan.UseEncryption)
                        {
                            ExchangePlan.EncryptionAlgorithm = archiveOptionsStep.GetEncryptionAlgorithm();
                            ExchangePlan.EncryptionKeySize = archiveOptionsStep.GetEncryptionKeySize();
                            ExchangePlan.EncryptionPassword = archiveOptionsStep.GetEncryptionPassword();
                        }

                        ExchangePlan.UseRRS = archiveOptionsStep.IsRrsEnabled();
                        ExchangePlan.UseServerSideEncryption = archiveOptionsStep.IsSseEnabled();
                        ExchangePlan.SSEKMSKeyID = archiveOptionsStep.GetSseKmsKeyId();
                    }

                    purgeStep.SaveDeleteSettings(ExchangePlan);

                    ExchangePlan.Schedule = scheduleOptionsStep.ScheduleObject;
                    ExchangePlan.ForceMissedSchedule = scheduleOptionsStep.ForceMissed;
                    // Force-full settings are copied only when the step is shown, which
                    // OnConnectionChanged ties to the account; otherwise the plan's existing
                    // force-full schedule is just disabled.
                    if (forceFullStep.ShowStep)
                    {
                        ExchangePlan.ForceFullSchedule = forceFullStep.Schedule;
                        ExchangePlan.ForceFullApplyDiffSizeCondition = forceFullStep.UseDiffSizeCondition;
                        ExchangePlan.ForceFullDiffSizeCondition = forceFullStep.DiffSizeCondition;
                    }
                    else
                    {
                        ExchangePlan.ForceFullSchedule.Enabled = false;
                    }
                    // When the actions step is hidden, the plan's existing actions stay unchanged.
                    if (actionsStep.ShowStep)
                    {
                        ExchangePlan.Actions = actionsStep.Actions;
                    }

                    ExchangePlan.Notification = notificationStep.NotificationObject;
                    ExchangePlan.WindowsEventLogNotification = notificationStep.WindowsEventLogNotificationSettings;

            PlanManager.SavePlan(ExchangePlan);
        };

        backupWizardControl1.AddStep(summaryStep);

        finishStep.Title = Resources.strBackupFinishTitle;
        finishStep.Description = string.Empty;
        finishStep.CheckBoxText = Resources.strRunBackupNow;
        finishStep.OnCancel += OnFinishStepCancel;
        backupWizardControl1.AddStep(finishStep);
    }

    /// <summary>
    /// Gives the base wizard the plan being created or edited, which is the instance passed to the
    /// constructor.
    /// </summary>
    protected override BasePlan GetPlan()
    {
        return ExchangePlan;
    }

    /// <summary>
    /// Runs when the storage account changes. The base handling runs first, then the force-full
    /// step is shown only for accounts that support advanced differential backup, and the archive
    /// options step is reconfigured for the account.
    /// </summary>
    protected override void OnConnectionChanged(BaseConnection connection)
    {
        base.OnConnectionChanged(connection);
        forceFullStep.ShowStep = connection.IsSupportAdvancedDifferential;
        archiveOptionsStep.Configure(connection, true, false, true, true, true);
    }
    #endregion
}

/// <summary>
/// Edit mode reuses every step and handler of the create wizard, changing only texts and
/// preselecting the plan's saved account.
/// </summary>
public class EditBackupExchangePlanWizard : BackupExchangePlanWizard
{
    #region - Code -

    public EditBackupExchangePlanWizard(BackupExchangePlan plan)
        : base(plan)
    {
        // These assignments run after the base constructor, replacing the create texts it set.
        backupWizardControl1.Text = Resources.strEditBackupExchangePlanWizard;
        welcomePage.Title = Resources.strEditBackupExchangePlanWelcomeTitle;
        welcomePage.Description = Resources.strEditBackupExchangePlanWelcomeDescription;
        // Preselects the account whose ID the plan stores.
        backupAccountStep.Connection = EngineSettings.Instance.GetAccountByID(plan.ConnectionID);
        finishStep.Title = Resources.strEditBackupFinishTitle;
    }
    #endregion
}
