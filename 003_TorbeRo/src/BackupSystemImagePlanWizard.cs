/*
 * Builds a step-by-step wizard that creates or edits a system image backup plan. Each step is
 * seeded from the plan, and step values are written back into the plan only when the summary step
 * is confirmed, then saved through PlanManager. Step handlers chain the steps: the name step
 * checks whether the Windows Server Backup feature is installed and shows the feature step if it
 * is not. The subjects step hands its backup manager and selections to the target step, and the
 * target step decides whether the exclusions check step appears. A connection change reconfigures
 * the differential and full-backup options, and the summary text is built from each step's
 * SummaryText when that step opens.
 */
using System;
using System.ComponentModel;
using System.Text;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.WindowsServer;
using TorbeRo.Backup.Engine.WindowsServer.PowerShell;
using ProductResources = TorbeRo.Backup.Product.Resources;

internal class BackupSystemImagePlanWizard : PlanWizardBase
{
    private readonly PlanNameStep _pageName;
    private readonly BlockLevelOptions _pageBlockLevel;
    private readonly BackupSubjectsStep _pageSubjects;
    private readonly BackupTargetStep _pageBackupOptions;
    private readonly BackupOptionsStep _pageCompression;
    private readonly WindowsServerFeatureStep _pageWindowsServerFeature;
    private readonly Schedule _pageSchedule;
    private readonly ScheduleFullBackup _pageScheduleFullBackup;
    private readonly ExclusionsStep _pageExclusions;
    private readonly PrePostActions _pageActions;
    private readonly Summary _pageSummary;
    /// <summary>
    /// The plan being created or edited; it seeds the steps in the constructor, is mutated in place
    /// by PageSummary_NextPage, and is returned by GetPlan.
    /// </summary>
    private readonly BackupSystemImagePlan _plan;

    public BackupSystemImagePlanWizard(BackupSystemImagePlan plan)
    {
        _plan = plan;

        // A plan with no name gets a default one-time schedule date; a named plan keeps its stored
        // schedule.
        if (string.IsNullOrEmpty(_plan.Name))
        {
            _plan.Schedule.OnceDate = GetDefaultScheduleTime();
        }

        _wizard.Text = Resources.strCreateBackupSystemImagePlan;
        // Handled so that back or cancel cannot leave the exclusions step while its check has not
        // succeeded.
        _wizard.BackCancel += Wizard_BackCancel;

        _pageWelcome.Title = Resources.strBackupSystemImageWizardTitle;
        _pageWelcome.Description = Resources.strBackupSystemImageWizardDescription;
        _pageWelcome.Picture = Resources.SystemImageWizardWelcome;
        _wizard.Add(_pageWelcome);

        // The connection step sits between the welcome and name steps; its choice feeds
        // SelectedConnection and OnConnectionChanged.
        AddConnectionStep();

        _pageName = new PlanNameStep
                        {
                            PlanNameFormatString = Resources.strBackupSystemImagePlanName,
                            AllowAwsImportExport = false,
                            SavePlanInCloud = _plan.SavePlanInCloud
                        };
        _pageName.NextPage += PageName_NextPage;

        // Only a named plan overrides the name step's value; otherwise the step keeps its own
        // value.
        if (!string.IsNullOrEmpty(_plan.Name))
        {
            _pageName.PlanName = _plan.Name;
        }
        _wizard.Add(_pageName);

        // Always-use-VSS is not offered for this plan type; the differential choice is seeded from
        // the plan and later decides whether the full backup schedule step shows.
        _pageBlockLevel = new BlockLevelOptions{IsSupportAlwaysUseVSS = false};
        _pageBlockLevel.UseDifferential = _plan.UseDifferentialUpload;
        _pageBlockLevel.NextPage += PageBlockLevel_NextPage;
        _wizard.Add(_pageBlockLevel);

        _pageWindowsServerFeature = new WindowsServerFeatureStep();
        // Hidden until PageName_NextPage finds the Windows Server Backup feature missing.
        _pageWindowsServerFeature.ShowStep = false;
        _wizard.Add(_pageWindowsServerFeature);

        _pageSubjects = new BackupSubjectsStep();
        _pageSubjects.InitStep += PageSubjects_InitStep;
        _pageSubjects.NextPage += PageSubjects_NextPage;
        _wizard.Add(_pageSubjects);

        _pageBackupOptions = new BackupTargetStep();
        _pageBackupOptions.NextPage += PageBackupOptions_NextPage;
        _wizard.Add(_pageBackupOptions);

        _pageExclusions = new ExclusionsStep();
        // Hidden by default; PageBackupOptions_NextPage shows it only when there is at least one
        // folder to check.
        _pageExclusions.ShowStep = false;
        _pageExclusions.CheckCompleted += PageExclusions_CheckCompleted;
        _wizard.Add(_pageExclusions);

        _pageCompression = new BackupOptionsStep();
        _pageCompression.SetCompression(_plan.UseCompression);
        _pageCompression.SetEncryptionEnabled(_plan.UseEncryption);
        // Encryption details are copied in only when encryption is on, matching how
        // PageSummary_NextPage reads them back.
        if (_plan.UseEncryption)
        {
            _pageCompression.SetEncryptionAlgorithm(_plan.EncryptionAlgorithm);
            _pageCompression.SetEncryptionKeySize(_plan.EncryptionKeySize);
            _pageCompression.SetEncryptionPassword(_plan.EncryptionPassword);
        }
        _pageCompression.SetRrsEnabled(_plan.UseRRS);
        _pageCompression.SetSseOptions(_plan.UseServerSideEncryption, _plan.SSEKMSKeyID);
        _wizard.Add(_pageCompression);

        _pagePurgeOptions = new Purge();
        _pagePurgeOptions.ShowDeleteFilesOption = false;
        _pagePurgeOptions.ShowDelayPurge = false;
        // The purge step gets the plan itself as its delete settings source.
        _pagePurgeOptions.DeleteSettings = _plan;
        _wizard.Add(_pagePurgeOptions);
        _pagePurgeOptions.ShowStep = true;

        _pageSchedule = new Schedule();
        _pageSchedule.ScheduleObject = _plan.Schedule;
        _pageSchedule.ForceMissed = _plan.ForceMissedSchedule;
        _pageSchedule.InstantBackupVisible = false;
        _wizard.Add(_pageSchedule);

        _pageScheduleFullBackup = new ScheduleFullBackup();
        _pageScheduleFullBackup.Schedule = plan.ForceFullSchedule;
        _pageScheduleFullBackup.UseDiffSizeCondition = plan.ForceFullApplyDiffSizeCondition;
        _pageScheduleFullBackup.DiffSizeCondition = plan.ForceFullDiffSizeCondition;
        _wizard.Add(_pageScheduleFullBackup);

        _pageActions = new PrePostActions();
        _pageActions.Actions = _plan.Actions;
        _wizard.Add(_pageActions);

        _pageNotification = new Notification();
        // The step gets a clone of the global notification settings rather than the shared
        // EngineSettings instance.
        _pageNotification.NotificationSettings = (GlobalNotificationSettings)EngineSettings.Instance.NotificationSettings.Clone();
        _pageNotification.NotificationObject = _plan.Notification;
        _pageNotification.IsGenerateDetailedReportVisible = false;
        _pageNotification.WindowsEventLogNotificationSettings = _plan.WindowsEventLogNotification;
        _wizard.Add(_pageNotification);

        _pageSummary = new Summary();
        _pageSummary.InitStep += PageSummary_InitStep;
        _pageSummary.NextPage += PageSummary_NextPage;
        _wizard.Add(_pageSummary);

        _pageFinish.Title = Resources.strBackupFinishTitle;
        _pageFinish.Description = string.Empty;
        _pageFinish.CheckBoxText = Resources.strRunBackupNow;
        _pageFinish.NextPage += PageFinish_NextPage;
        _wizard.Add(_pageFinish);
    }

    protected override BasePlan GetPlan()
    {
        return _plan;
    }

    /// <summary>
    /// Rebuilds the folder list for the exclusions step each time the target step is left, so
    /// moving back and forth never keeps stale entries. A file system connection path is added if
    /// it exists or has a drive part, and the target path is added for a local disk target. For
    /// example, a non-file-system connection with a non-local target gives a count of 0 and skips
    /// the exclusions step.
    /// </summary>
    private void PageBackupOptions_NextPage(CancelEventArgs e)
    {
        _pageExclusions.GetFoldersToCheck().Clear();

        if (SelectedConnection is FileSystemConnection)
        {
            var fsConnection = (FileSystemConnection)SelectedConnection;

            if (PathUtil.Exists(fsConnection.Path) || !string.IsNullOrEmpty(PathUtil.GetDrive(fsConnection.Path)))
            {
                _pageExclusions.GetFoldersToCheck().Add(fsConnection.Path);
            }
        }

        if (_pageBackupOptions.GetBackupTarget() == WindowsBackupTargets.LocalDiscSpace)
        {
            _pageExclusions.GetFoldersToCheck().Add(_pageBackupOptions.GetTargetPath());
        }

        _pageExclusions.ShowStep = _pageExclusions.GetFoldersToCheck().Count > 0;
    }

    /// <summary>
    /// Passes the backup manager, source options and selected subjects to the target step, and
    /// reseeds its target kind and path from the plan each time this step is left. On any failure
    /// the move is cancelled before the exception is rethrown, so the wizard stays on this step.
    /// </summary>
    private void PageSubjects_NextPage(CancelEventArgs e)
    {
        try
        {
            _pageBackupOptions.SetBackupManager(_pageSubjects.GetBackupManager());
            _pageBackupOptions.SetSourceOptions(_pageSubjects.GetSourceOptions());
            _pageBackupOptions.SetBackupTarget(_plan.BackupTarget);
            _pageBackupOptions.SetTargetPath(_plan.TargetPath);
            _pageBackupOptions.SetSubjects(_pageSubjects.GetSelectedSubjects());
        }
        catch
        {
            e.Cancel = true;
            throw;
        }
    }

    /// <summary>
    /// Puts the plan's saved subjects into the step before LoadSubjects runs.
    /// </summary>
    private void PageSubjects_InitStep(object sender, EventArgs e)
    {
        _pageSubjects.SetSubjects(_plan.BackupSubjects);
        _pageSubjects.LoadSubjects();
    }

    /// <summary>
    /// Uses the subjects step's backup manager to check for the Windows Server Backup feature
    /// before the later steps need it. A missing feature does not stop the move; it only shows the
    /// feature step. Any other exception cancels the move and is rethrown.
    /// </summary>
    private void PageName_NextPage(CancelEventArgs e)
    {
        try
        {
            _pageWindowsServerFeature.SetBackupManager(_pageSubjects.GetBackupManager());
            _pageSubjects.GetBackupManager().CheckFeatureInstalled();
            _pageWindowsServerFeature.ShowStep = false;
        }
        catch (WindowsServerBackupFeatureNotInstalledException)
        {
            _pageWindowsServerFeature.ShowStep = true;
        }
        catch
        {
            e.Cancel = true;
            throw;
        }
    }

    /// <summary>
    /// A completed exclusions check advances the wizard to the next step.
    /// </summary>
    private void PageExclusions_CheckCompleted(object sender, EventArgs e)
    {
        _wizard.MoveNext();
    }

    /// <summary>
    /// Built when the summary step opens, so it reflects the current values of earlier steps. The
    /// connection line appears only when a connection page exists, purge text only when that step
    /// is shown, and action text only when that step is shown and its text is non-empty.
    /// </summary>
    private void PageSummary_InitStep(object sender, EventArgs e)
    {
        var sb = new StringBuilder();
        sb.AppendLine(_pageName.SummaryText);
        sb.AppendLine();

        if (_planWithConnectionPage != null)
        {
            sb.AppendLine(_planWithConnectionPage.SummaryText);
        }

        sb.AppendLine(_pageSubjects.SummaryText);
        sb.AppendLine(_pageBackupOptions.SummaryText);
        sb.AppendLine(_pageCompression.SummaryText);

        if (_pagePurgeOptions.ShowStep)
        {
            sb.AppendLine(_pagePurgeOptions.SummaryText);
            sb.AppendLine();
        }

        sb.AppendLine(_pageSchedule.SummaryText);
        sb.AppendLine(_pageScheduleFullBackup.SummaryText);

        if (_pageActions.ShowStep && !string.IsNullOrEmpty(_pageActions.SummaryText))
        {
            sb.Append(_pageActions.SummaryText);
        }

        sb.AppendLine(_pageNotification.SummaryText);

        _pageSummary.SummaryText = sb.ToString();
    }

    /// <summary>
    /// Commits all step values into the plan and saves it. It throws before changing the plan if
    /// the product does not allow plan editing, and the message includes the publisher and the
    /// support address.
    /// </summary>
    private void PageSummary_NextPage(CancelEventArgs e)
    {
        if (!ProductResources.AllowBackupPlanEdit)
        {
            throw new Exception(String.Format(Resources.errorBackupIsNowAllowed, ProductResources.ProductPublisher, EngineSettings.SupportEmail));
        }

        _plan.ConnectionID = SelectedConnection.ID;
        _plan.Name = _pageName.PlanName;
        _plan.SavePlanInCloud = _pageName.SavePlanInCloud;
        _plan.UseDifferentialUpload = _pageBlockLevel.UseDifferential;
        _plan.BackupSubjects = _pageSubjects.GetSelectedSubjects();
        _plan.BackupTarget = _pageBackupOptions.GetBackupTarget();
        _plan.TargetPath = _pageBackupOptions.GetTargetPath();

        // A hidden options step forces compression, encryption and RRS off; server-side encryption
        // values stay as they were in that case.
        if (!_pageCompression.ShowStep)
        {
            _plan.UseCompression = false;
            _plan.UseEncryption = false;
            _plan.UseRRS = false;
        }
        else
        {
            _plan.UseCompression = _pageCompression.IsCompressionEnabled();
            _plan.UseEncryption = _pageCompression.IsEncryptionEnabled();
            if (_plan.UseEncryption)
            {
                _plan.EncryptionAlgorithm = _pageCompression.GetEncryptionAlgorithm();
                _plan.EncryptionKeySize = _pageCompression.GetEncryptionKeySize();
                _plan.EncryptionPassword = _pageCompression.GetEncryptionPassword();
            }
            _plan.UseRRS = _pageCompression.IsRrsEnabled();
            _plan.UseServerSideEncryption = _pageCompression.IsSseEnabled();
            _plan.SSEKMSKeyID = _pageCompression.GetSseKmsKeyId();
        }

        // Delete settings are written back through the purge step, which was given the same plan
        // in the constructor.
        _pagePurgeOptions.SaveDeleteSettings((IBackupPlan)_plan);

        _plan.Schedule = _pageSchedule.ScheduleObject;
        _plan.ForceMissedSchedule = _pageSchedule.ForceMissed;

        // When this step is hidden (no differential upload chosen, or a connection without
        // advanced differential), only the Enabled flag is cleared, so the stored full schedule
        // remains.
        if (_pageScheduleFullBackup.ShowStep)
        {
            _plan.ForceFullSchedule = _pageScheduleFullBackup.Schedule;
            _plan.ForceFullApplyDiffSizeCondition = _pageScheduleFullBackup.UseDiffSizeCondition;
            _plan.ForceFullDiffSizeCondition = _pageScheduleFullBackup.DiffSizeCondition;
        }
        else
        {
            _plan.ForceFullSchedule.Enabled = false;
        }

        // Actions keep their plan values unless the actions step is shown.
        if (_pageActions.ShowStep)
        {
            _plan.Actions = _pageActions.Actions;
        }

        _plan.Notification = _pageNotification.NotificationObject;
        _plan.WindowsEventLogNotification = _pageNotification.WindowsEventLogNotificationSettings;

        PlanManager.SavePlan(_plan);
    }

    /// <summary>
    /// Both the full-backup schedule step and differential support require the connection's
    /// advanced differential support, and differential also needs the feature flag.
    /// PageBlockLevel_NextPage, which runs after this step, may override the ShowStep value set
    /// here.
    /// </summary>
    protected override void OnConnectionChanged(BaseConnection conn)
    {
        base.OnConnectionChanged(conn);
        _pageScheduleFullBackup.ShowStep = conn.IsSupportAdvancedDifferential;
        _pageCompression.Configure(conn, true, false, true, true, true);
        _pageBlockLevel.IsSupportDifferential = conn.IsSupportAdvancedDifferential && FeatureFlags.IsDifferentialAvailable();
    }

    /// <summary>
    /// Only the exclusions step is guarded: leaving it by back or cancel is refused until its check
    /// reports success.
    /// </summary>
    private void Wizard_BackCancel(object sender, CancelEventArgs e)
    {
        if (_wizard.CurrentStep != _pageExclusions)
        {
            return;
        }

        if (!_pageExclusions.IsCheckSuccessful())
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Shows the full-backup schedule step only when differential upload is chosen, overriding the
    /// value set by OnConnectionChanged.
    /// </summary>
    private void PageBlockLevel_NextPage(CancelEventArgs e)
    {
        _pageScheduleFullBackup.ShowStep = _pageBlockLevel.UseDifferential;
    }
}
