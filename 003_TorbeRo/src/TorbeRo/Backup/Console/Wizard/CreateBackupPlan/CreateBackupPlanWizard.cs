/*
 * Builds a multi-page wizard that edits a backup Plan. The constructor creates each page, seeds it
 * from the plan's current values, wires page and wizard events, and adds the pages to wizardBase
 * in order. As the user moves between pages, handlers show or hide pages and pass values between
 * them: the backup-mode pages follow the chosen connection, the credentials page follows network
 * sources or destinations, and three AWS import pages follow the S3 import option. The summary
 * page's forward handler builds the summary text, and its backward handler copies the page values
 * back into the same Plan object and saves it through PlanManager. currentBackupMode and
 * importSettings are the state the handlers share. EditBackupPlanWizard reuses this flow with edit
 * titles and the plan's stored connection and import settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Base;
using TorbeRo.Base.Schedule;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor;
using TorbeRo.Wizard;
using Resources = TorbeRo.Backup.Console.Properties.Resources;
using ProductResources = TorbeRo.Backup.Product.Resources;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// Holds one Plan for its whole life. Pages read it in the constructor and are written back to
    /// it only in OnSummaryStepBackward.
    /// </summary>
    public class CreateBackupPlanWizard : PlanWizardBase
    {
        /// <summary>
        /// The mode page picked by OnConnectionChanged. It is null until a connection is set, and
        /// it stays null under AsBackupSource because the mode pages are not created then.
        /// </summary>
        private SourceSelectionStep currentBackupMode;
        /// <summary>
        /// These three mode pages exist only when AsBackupSource is off, and are null otherwise.
        /// HandleCurrentBackupMode keeps at most one of them visible.
        /// </summary>
        private readonly BackupModeStep mBlockLevel;
        private readonly BackupMode mLocalAndCloudMode;
        private readonly BlockLevelOptions mBlockLevelBackupOptions;
        /// <summary>
        /// Created only when AsBackupSource is on. In that mode it replaces the mode pages as the
        /// source of the differential and VSS values.
        /// </summary>
        private readonly BlockLevelOptions blockLevelPageWithoutDifferential;
        private readonly BackupSource backupSourcePage;
        private readonly ExclusionsStep credentialsForSourceStep;
        private readonly FilesForBackup filesForBackupPage;
        private readonly BackupOptionsStep compressionAndEncryptionPage;
        private readonly Schedule schedulePage;
        private readonly ScheduleFullBackup scheduleFullBackup;
        private readonly PrePostActions prePostActions;
        private readonly PlanNameStep planNameStep;
        private readonly AwsImportJobStep awsImportJobId;
        private readonly AwsImportDeviceStep awsImportBackupDevice;
        private readonly AwsImportStatusStep awsImportSummary;
        private readonly Summary summaryPage;
        private readonly Plan currentPlan;
        /// <summary>
        /// Read once at construction. backupProcessStepInitialize uses it to pre-tick the run-now
        /// box, so a plan already running is offered to run again.
        /// </summary>
        private readonly bool isCurrentPlanRun;

        /// <summary>
        /// Set by SetCloseOnFinish and used once by OnIntroStepForward, which then clears it.
        /// </summary>
        private bool hasInvisibleStep;
        /// <summary>
        /// Filled by OnCancelEvent when an import job is created, or by EditBackupPlanWizard from
        /// the stored plan. On save in Pro builds it goes into the plan only while AWS import is
        /// available.
        /// </summary>
        protected ImportSettings importSettings;

        /// <summary>
        /// Under AsBackupSource it is never simple. With no mode chosen, a Glacier connection reads
        /// as advanced and a file-system connection as simple, and any other connection logs an
        /// error. Otherwise the chosen mode page decides.
        /// </summary>
        protected bool IsSimpleMode
        {
            get
            {
                if (FeatureFlags.AsBackupSource)
                    return false; 

                if (currentBackupMode == null)
                {
                    if (base.Connection is GlacierConnection)
                        return false;

                    if (base.Connection is FileSystemConnection)
                        return true;

                    ErrorLogger.Error(Localization.StringTable.BackupModeNotSelected());
                }

                return currentBackupMode.IsSimpleMode;
            }
        }

        /// <summary>
        /// Under AsBackupSource, or before a mode is chosen, there is no custom path and the plan
        /// is saved with null.
        /// </summary>
        protected string CustomPath
        {
            get
            {
                if (FeatureFlags.AsBackupSource)
                    return null; 
                
                if (currentBackupMode == null)
                    return null;

                return currentBackupMode.CustomPath;
            }
        }

        /// <summary>
        /// Under AsBackupSource this is read from blockLevelPageWithoutDifferential. Otherwise it
        /// comes from the chosen mode page, and is false when there is none. UseDifferential below
        /// follows the same rule.
        /// </summary>
        protected bool ForceUseVss
        {
            get
            {
                if (FeatureFlags.AsBackupSource)
                    return blockLevelPageWithoutDifferential.ForceUseVss;

                if (currentBackupMode == null)
                    return false;

                return currentBackupMode.ForceUseVss;
            }
        }

        protected bool UseDifferential
        {
            get
            {
                if (FeatureFlags.AsBackupSource)
                    return blockLevelPageWithoutDifferential.UseDifferential;

                if (currentBackupMode == null)
                    return false;

                return currentBackupMode.UseDifferential;
            }
        }

        /// <summary>
        /// A hidden compression page counts as no filename encryption, whatever value it was seeded
        /// with.
        /// </summary>
        private bool IsFileNameEncryptionInUse
        {
            get 
            {
                if (!compressionAndEncryptionPage.ShowStep)
                    return false;

                return compressionAndEncryptionPage.IsFilenameEncryptionEnabled();
            }
        }

        /// <summary>
        /// Import applies only to an S3 connection with the import option ticked on the plan-name
        /// page, and never under AsBackupSource. The summary, the AWS page visibility and the saved
        /// ImportSettings all depend on it.
        /// </summary>
        private bool IsAwsImportAvailable
        {
            get
            {
                if (FeatureFlags.AsBackupSource)
                    return false;

                return ((Connection is S3Connection) && planNameStep.UseAwsImportExport);
            }
        }

        /// <summary>
        /// When true, the intro page skips one extra step the first time it moves forward. The
        /// connection page is also marked as a local backup.
        /// </summary>
        public void SetCloseOnFinish(bool value)
        {
            hasInvisibleStep = value;
            if (value)
                connectionSelectionStep.IsLocalBackup = true;
        }

        /// <summary>
        /// Page order below is the order of the AddStep calls. Handlers rely on fields being
        /// created here, so the pages must exist before any event fires.
        /// </summary>
        public CreateBackupPlanWizard(Plan plan)
        {
            currentPlan = plan;

            // A plan with no status counts as not running.
            if (currentPlan.Status != null)
                isCurrentPlanRun = currentPlan.Status.IsRunning;

            wizardBase.Text = Resources.strCreateBackupPlanWizard;
            // This fires on every step change but only acts while the credentials page is current,
            // where it can veto the move.
            wizardBase.BeforeStepChange += OnSelectSourceBackward;

            introPage.Title = Resources.strBackupWelcomeTitle;
            introPage.Description = Resources.strBackupWelcomeDescription;
            introPage.Picture = Resources.BackupWelcome;
            introPage.StepFormForward += OnIntroStepForward;
            wizardBase.AddStep(introPage);
            
            AddConnectionSelectionStep();

            planNameStep = new PlanNameStep();
            planNameStep.SavePlanInCloud = currentPlan.SavePlanInCloud;
            // Only a named, existing plan gets its name filled in and OnRunMode attached. A new
            // plan cannot have an import job to cancel.
            if (!string.IsNullOrEmpty(currentPlan.Name))
            {
                planNameStep.PlanName = currentPlan.Name;
                planNameStep.UseAwsImportExportChanged += OnRunMode;

                if (FeatureFlags.IsPro)
                {
                    // An existing import job is shown only when one is recorded and the job limit
                    // was not reached. In that case the connection is locked so the job's S3
                    // target cannot change.
                    if ((currentPlan.ImportSettings != null) && (ErrorReporter.GetImportStatus(currentPlan) != ImportStatus.MaxAllowedJobsReached))
                    {
                         this.connectionSelectionStep.Enabled = false;

                         planNameStep.JobID = currentPlan.ImportSettings.JobID;
                         planNameStep.AllowAwsImportExport = true;
                         planNameStep.UseAwsImportExport = true;
                         planNameStep.ShowImportJobStatus = true;
                         // Monitoring and Cancelled show the plan's own status description. Done
                         // shows a check-status text with a link that lets the user mark the job
                         // as cancelled.
                         switch (ErrorReporter.GetImportStatus(currentPlan))
                         {
                             case ImportStatus.Monitoring:
                             case ImportStatus.Cancelled:
                                 planNameStep.Status = currentPlan.GetImportStatusDescription();					
                                 break;
                             case ImportStatus.Done:
                                 planNameStep.Status = ImportJobHelper.GetCheckStatusText();
                                 planNameStep.ShowLinkInStatus = true;
                                 planNameStep.StepLinkClicked += OnImportJobStatusLinkClicked;
                                 break;
                             default:
                                 ErrorLogger.Error(Localization.StringTable.UnknownImportStatus());
                                 // Any other status stops construction of the wizard with an
                                 // exception after logging.
                                 throw new ArgumentOutOfRangeException();
                         }
                         planNameStep.CreatedDate = ErrorReporter.GetImportDate(currentPlan);
                     }
                     else
                     {
                         // A plan whose import job reached the job limit, or that has no import
                         // settings, starts with import turned off.
                         planNameStep.UseAwsImportExport = false;
                     }
                }
            }

            planNameStep.StepFormForward += OnAwsImportPageStepForward;
            planNameStep.AwsImportOptionChanged += OnLocalCloudStepChanged;
            wizardBase.AddStep(planNameStep);

            if (!FeatureFlags.AsBackupSource)
            {
                // The three mode pages share one seeding loop and start hidden.
                // OnConnectionChanged later shows the one that matches the connection.
                List<SourceSelectionStep> connTypeSpecificPages = new List<SourceSelectionStep>();

                mBlockLevel = new BackupModeStep();

                mLocalAndCloudMode = new BackupMode();

                // This variant is used for Glacier and Dedup connections and does not offer
                // differential uploads.
                mBlockLevelBackupOptions = new BlockLevelOptions
                {
                    IsSupportDifferential = false,
                };

                connTypeSpecificPages.Add(mLocalAndCloudMode);
                connTypeSpecificPages.Add(mBlockLevel);
                connTypeSpecificPages.Add(mBlockLevelBackupOptions);

                foreach (var page in connTypeSpecificPages)
                {
                    page.IsSimpleMode = currentPlan.IsSimple;
                    page.CustomPath = currentPlan.CustomPath;
                    page.ShowStep = false;
                    page.UseDifferential = currentPlan.UseDifferentialUpload;
                    page.ForceUseVss = currentPlan.AlwaysUseVSS;
                    wizardBase.AddStep(page);
                }
            }

            // This is the only mode page under AsBackupSource. It stays visible, and its
            // differential support is set later from the connection.
            if (FeatureFlags.AsBackupSource)
            {
                blockLevelPageWithoutDifferential = new BlockLevelOptions();
                blockLevelPageWithoutDifferential.UseDifferential = currentPlan.UseDifferentialUpload;
                blockLevelPageWithoutDifferential.ForceUseVss = currentPlan.AlwaysUseVSS;
                wizardBase.AddStep(blockLevelPageWithoutDifferential);
            }

            // Collects the network shares used by other file plans so that the source page can
            // mark them. The list excludes garnevio plans and this plan itself, and holds no
            // duplicates when compared case-insensitively. Items with no network path are skipped.
            var usedSharesList = new List<string>();
            foreach (var p in PlanManager.GetPlans())
            {
                if (!(p is Plan)) continue;
                if (p is BaseGarneVioPlan) continue;
                if (p == plan)
                    continue;

                foreach(PlanItem item in((Plan)p).Items)
                {
                    var pathForCheck = PathUtil.GetNetworkPath(item.Path);
                    if (!string.IsNullOrEmpty(pathForCheck) && usedSharesList.FindIndex(s => string.Equals(s, pathForCheck, StringComparison.OrdinalIgnoreCase)) < 0)
                    {
                        usedSharesList.Add(pathForCheck);
                    }
                }
            }

            // The page receives the plan's own item lists. OnSummaryStepBackward assigns the
            // page's lists back to the plan.
            backupSourcePage = new BackupSource
                                   {
                                       SelectedItems = currentPlan.Items,
                                       ExcludedItems = currentPlan.ExcludedItems, 
                                   };
            backupSourcePage.StepFormForward += OnSourceStepForward;
            // The backward hook decides whether the credentials page is needed for the selected
            // sources and the destination.
            backupSourcePage.StepFormBackward += OnSelectSourceForward;
            backupSourcePage.UsedShares = usedSharesList;
            wizardBase.AddStep(backupSourcePage);

            // Hidden until OnSelectSourceForward finds a network source or a network destination.
            // Its Change event refreshes the wizard buttons.
            credentialsForSourceStep = new ExclusionsStep { ShowStep = false };
            credentialsForSourceStep.Change += credentialsForSourceStepChanged;
            wizardBase.AddStep(credentialsForSourceStep);
            
            filesForBackupPage = new FilesForBackup
                                     {
                                         Filter = currentPlan.BackupFilter,
                                         SkipFolders = currentPlan.ExcludeFodlerList,
                                         BackupEmptyFolders = currentPlan.BackupEmptyFolders,
                                         BackupOnlyAfterUTC = currentPlan.BackupOnlyAfterUTC,
                                         BackupAfterDays = currentPlan.BackupOnlyModifiedDaysAgo,
                                         MaxFileSize = currentPlan.MaxFileSize,										 
                                     };
            filesForBackupPage.StepFormBackward += OnSelectSourceFilterBackward;
            wizardBase.AddStep(filesForBackupPage);
            
            compressionAndEncryptionPage = new BackupOptionsStep();
            // Every compression, encryption, SSE and RRS value is seeded, even if the page is
            // later hidden. Hidden values are then ignored or forced off on save.
            compressionAndEncryptionPage.SetCompression(currentPlan.UseCompression);
            compressionAndEncryptionPage.SetFilesFilter(currentPlan.CompressionFilter);
            
            compressionAndEncryptionPage.SetEncryptionEnabled(currentPlan.UseEncryption);
            compressionAndEncryptionPage.SetEncryptionAlgorithm(currentPlan.EncryptionAlgorithm);
            compressionAndEncryptionPage.SetEncryptionKeySize(currentPlan.EncryptionKeySize);
            compressionAndEncryptionPage.SetEncryptionPassword(currentPlan.EncryptionPassword);
            compressionAndEncryptionPage.SetSseOptions(currentPlan.UseServerSideEncryption, currentPlan.SSEKMSKeyID);
            compressionAndEncryptionPage.SetFilenameEncryption(currentPlan.UseFileNameEncryption);

            compressionAndEncryptionPage.SetRrsEnabled(currentPlan.UseRRS);
            wizardBase.AddStep(compressionAndEncryptionPage);
            
            // The purge page gets the whole plan and writes its settings back through
            // SaveDeleteSettings.
            purgePage = new Purge{ DeleteSettings = currentPlan };
            purgePage.StepFormForward += OnPurgeStepForward;
            wizardBase.AddStep(purgePage);

            schedulePage = new Schedule
                               {
                                   ScheduleObject = currentPlan.Schedule,
                                   ForceMissed = currentPlan.ForceMissedSchedule
                               };
            
            // Changing the schedule refreshes the source page, because the source options depend
            // on the schedule.
            schedulePage.Change += schedulerStepChangeSet;
            schedulePage.StepFormForward += OnScheduleStepForward;
            wizardBase.AddStep(schedulePage);
            
            scheduleFullBackup = new ScheduleFullBackup();
            scheduleFullBackup.Schedule = currentPlan.ForceFullSchedule;
            scheduleFullBackup.UseDiffSizeCondition = currentPlan.ForceFullApplyDiffSizeCondition;
            scheduleFullBackup.DiffSizeCondition = currentPlan.ForceFullDiffSizeCondition;
            wizardBase.AddStep(scheduleFullBackup);
            
            prePostActions = new PrePostActions();
            prePostActions.StepFormForward += OnPrePostActionsStepInitialize;
            // The page object always exists so handlers can touch it, but it joins the wizard only
            // when the advanced-level flag is on.
            if (FeatureFlags.AllowBackupAdvanceLevel)
                wizardBase.AddStep(prePostActions);
            
            notificationPage = new Notification();
            // The page receives the result of Clone on the global notification settings rather
            // than the EngineSettings instance itself.
            notificationPage.NotificationSettings = (GlobalNotificationSettings)EngineSettings.Instance.NotificationSettings.Clone();
            notificationPage.NotificationObject = currentPlan.Notification;
            notificationPage.WindowsEventLogNotificationSettings = currentPlan.WindowsEventLogNotification;
            notificationPage.StepFormForward += OnInvalidatePage;
            wizardBase.AddStep(notificationPage);

            // The three AWS import pages start hidden. OnLocalCloudStepChanged shows or hides them
            // together.
            awsImportBackupDevice = new AwsImportDeviceStep{ ShowStep = false};
            wizardBase.AddStep(awsImportBackupDevice);

            awsImportJobId = new AwsImportJobStep {ShowStep = false};
            // Leaving the job-ID page through this hook creates the import job and can cancel the
            // move if that fails.
            awsImportJobId.StepFormBackward += OnCancelEvent;
            wizardBase.AddStep(awsImportJobId);

            awsImportSummary = new AwsImportStatusStep {ShowStep = false};
            // Both the summary page's change and its forward move disable Back and pass the device
            // and connection to it.
            awsImportSummary.Change += updateVisibilityWithoutImportStep;
            awsImportSummary.StepFormForward += updateVisibilityWithoutImportStep;
            wizardBase.AddStep(awsImportSummary);

            summaryPage = new Summary();
            // Forward builds the summary text, and backward commits all values to the plan and
            // saves it.
            summaryPage.StepFormForward += SummaryStepInitialize;
            summaryPage.StepFormBackward += OnSummaryStepBackward;
            wizardBase.AddStep(summaryPage);
            
            backupProcessPage.Title = Resources.strBackupFinishTitle;
            backupProcessPage.Description = string.Empty;
            backupProcessPage.CheckBoxText = Resources.strRunBackupNow;
            // Forward on the finish page sets the run-now box, using the schedule already written
            // to the plan.
            backupProcessPage.StepFormForward += backupProcessStepInitialize;
            backupProcessPage.StepFormBackward += OnFinishStepLeave;
            wizardBase.AddStep(backupProcessPage);
        }

        /// <summary>
        /// The base wizard works on the same Plan instance that this wizard edits.
        /// </summary>
        protected override BasePlan GetPlan()
        {
            return currentPlan;
        }

        /// <summary>
        /// Records the chosen mode and shows only that page among the three mode pages. The null
        /// checks are needed because under AsBackupSource those pages were never created.
        /// </summary>
        private void HandleCurrentBackupMode(SourceSelectionStep mode)
        {
            currentBackupMode = mode;

            if (ReferenceEquals(mode, mBlockLevel))
                mBlockLevel.ShowStep = true;
            else if (mBlockLevel != null)
                mBlockLevel.ShowStep = false;

            if (ReferenceEquals(mode, mLocalAndCloudMode))
                mLocalAndCloudMode.ShowStep = true;
            else if (mLocalAndCloudMode != null)
                mLocalAndCloudMode.ShowStep = false;

            if (ReferenceEquals(mode, mBlockLevelBackupOptions))
            {
                mBlockLevelBackupOptions.ShowStep = true;
                return;
            }

            if (mBlockLevelBackupOptions != null)
                mBlockLevelBackupOptions.ShowStep = false;
        }

        /// <summary>
        /// Picks the mode page by connection type. Glacier and Dedup get the options page without
        /// differential, S3 gets the local-and-cloud page, and anything else gets the block-level
        /// page. Example: switching from S3 to a file-system connection hides mLocalAndCloudMode
        /// and shows mBlockLevel.
        /// </summary>
        protected override void OnConnectionChanged(BaseConnection newConn)
        {
            base.OnConnectionChanged(newConn);
            
            if ((newConn is GlacierConnection) || (newConn is DedupConnection))
            {
                HandleCurrentBackupMode(mBlockLevelBackupOptions);
            }
            else if (((newConn is S3Connection)) && (mLocalAndCloudMode != null))
            {
                HandleCurrentBackupMode(mLocalAndCloudMode);
            }
            else if(mBlockLevel != null)
            {
                HandleCurrentBackupMode(mBlockLevel);
            }

            if (newConn != null)
            {
                // Import is offered only for S3. Re-running OnLocalCloudStepChanged right away
                // hides the AWS pages when the new connection is not S3.
                planNameStep.AllowAwsImportExport = newConn is S3Connection;

                OnLocalCloudStepChanged(this, EventArgs.Empty);

                // Both the chosen mode page and the filters page are told about the new
                // connection.
                if (currentBackupMode != null)
                    currentBackupMode.SelectedConnection = newConn;
                
                filesForBackupPage.SetConnection(newConn);

                // Under AsBackupSource, differential is offered only when the connection supports
                // advanced differential and the product flag allows it. The VSS option follows a
                // product resource.
                if (blockLevelPageWithoutDifferential != null)
                {
                    this.blockLevelPageWithoutDifferential.IsSupportDifferential = 
                        (newConn.IsSupportAdvancedDifferential && FeatureFlags.AllowDifferentialAndOtherBackupModes);

                    this.blockLevelPageWithoutDifferential.IsSupportAlwaysUseVSS = ProductResources.AllowVSS;
                }
            }
        }

        void OnSelectSourceBackward(object sender, CancelEventArgs e)
        {
            // While the credentials page is current, any step change is cancelled until its
            // credentials validate, so the user cannot leave it with bad credentials.
            if (!ReferenceEquals(wizardBase.CurrentStep, credentialsForSourceStep)) return;
            if (!credentialsForSourceStep.ValidateCredentials())
                e.Cancel = true;
        }

        private void OnIntroStepForward(object sender, EventArgs e)
        {
            // This skips exactly one step beyond the normal forward move, and only on the first
            // pass, because the flag is cleared afterwards.
            if (hasInvisibleStep)
                wizardBase.MoveNext();

            hasInvisibleStep = false;
        }

        private void OnSourceStepForward(object sender, EventArgs e)
        {
            // The source page shows its VSS warning when VSS is forced or differential uploads are
            // on.
            backupSourcePage.ShowUseVSSWarning = ForceUseVss || UseDifferential;
        }

        /// <summary>
        /// The credentials page is needed when any selected source is a network share or mapped
        /// drive, or when a file-system destination is a UNC or network path. Example: local
        /// folders backed up to a local disk leave it hidden.
        /// </summary>
        private void OnSelectSourceForward(CancelEventArgs e)
        {
            bool showCredentials = false;
            if (backupSourcePage.SelectedNetworkSharesAndMappedDrives.Count > 0)
            {
                showCredentials = true;
                credentialsForSourceStep.SelectedShares = backupSourcePage.SelectedNetworkSharesAndMappedDrives;
            }
            else
            {
                credentialsForSourceStep.SelectedShares = new List<string>();
            }

            // Cleared on every pass so that it holds at most the current destination path, never
            // one from an earlier connection.
            credentialsForSourceStep.RequestSingleVolume.Clear();
            if (Connection is FileSystemConnection)
            {
                var fileSystemConnection = (FileSystemConnection)Connection;
                if (PathUtil.IsUncPath(fileSystemConnection.Path) || !string.IsNullOrEmpty(PathUtil.GetNetworkPath(fileSystemConnection.Path)))
                {
                    showCredentials = true;
                    credentialsForSourceStep.RequestSingleVolume.Add(fileSystemConnection.Path);
                }
            }

            credentialsForSourceStep.ShowStep = showCredentials;
        }

        private void credentialsForSourceStepChanged(object sender, EventArgs e)
        {
            wizardBase.UpdateButtons();
        }
        
        /// <summary>
        /// In simple mode the compression and encryption options are disabled when differential is
        /// on or the destination is a file-system connection. Example: simple mode to S3 without
        /// differential leaves them enabled.
        /// </summary>
        private void OnSelectSourceFilterBackward(CancelEventArgs e)
        {
            bool optionEnabled = true;
            if (IsSimpleMode)
            {
                if (currentBackupMode.UseDifferential)
                    optionEnabled = false;
                else if (Connection is FileSystemConnection)
                    optionEnabled = false;
            }

            compressionAndEncryptionPage.Configure(Connection, !IsSimpleMode, !IsAwsImportAvailable, optionEnabled, true, true);
        }

        /// <summary>
        /// The purge page learns the simple or advanced mode just before it is shown, so a mode
        /// change made earlier is reflected there.
        /// </summary>
        void OnPurgeStepForward(object sender, EventArgs e)
        {
            purgePage.IsSimpleMode = IsSimpleMode;
        }

        private void OnScheduleStepForward(object sender, EventArgs e)
        {
            schedulePage.SetSourceOptions(backupSourcePage.IsShareFolderSelected, backupSourcePage.IsNetworkShareOrMappedSelected);
            // The full-backup schedule page appears only in advanced mode with differential
            // uploads on. Its settings are saved only while it is shown.
            scheduleFullBackup.ShowStep = !IsSimpleMode && UseDifferential;
        }

        private void schedulerStepChangeSet(object sender, EventArgs e)
        {
            wizardBase.RefreshStep(backupSourcePage);
        }
        
        /// <summary>
        /// The plan's saved actions are reloaded each time the page is entered. The page is
        /// disabled for real-time schedules.
        /// </summary>
        private void OnPrePostActionsStepInitialize(object sender, EventArgs e)
        {
            prePostActions.Actions = currentPlan.Actions;

            prePostActions.Enabled = schedulePage.ScheduleObject.RecurType != RecurType.Realtime;
        }

        /// <summary>
        /// A detailed report needs a connection that supports signed URLs and no filename
        /// encryption. It is also off while no connection is set.
        /// </summary>
        private void OnInvalidatePage(object sender, EventArgs e)
        {
            notificationPage.IsGenerateDetailedReportEnabled =
                !IsFileNameEncryptionInUse && Connection != null &&
                Connection.IsSupportSignedUrl;
        }
        
        /// <summary>
        /// Outside AsBackupSource, the import option is offered again only for S3 connections.
        /// </summary>
        private void OnAwsImportPageStepForward(object sender, EventArgs e)
        {
            if (!FeatureFlags.AsBackupSource)
            {
                planNameStep.AllowAwsImportExport = (Connection is S3Connection);
            }
        }

        /// <summary>
        /// The AWS pages appear only for a new import. A plan that already has ImportSettings keeps
        /// them hidden, even with import available.
        /// </summary>
        private void OnLocalCloudStepChanged(object sender, EventArgs e)
        {
            if (IsAwsImportAvailable && (currentPlan.ImportSettings == null))
            {
                awsImportBackupDevice.ShowStep = true;
                awsImportJobId.ShowStep = true;
                awsImportSummary.ShowStep = true;
            }
            else
            {
                awsImportBackupDevice.ShowStep = false;
                awsImportJobId.ShowStep = false;
                awsImportSummary.ShowStep = false;
            }
        }

        /// <summary>
        /// Runs when import is turned off for a plan that has a recorded job. If the user confirms,
        /// the job is cancelled, the status description is cleared and the plan is saved at once,
        /// not at the end of the wizard.
        /// </summary>
        private void OnRunMode(object sender, EventArgs e)
        {
            if (currentPlan.ImportSettings != null && !planNameStep.UseAwsImportExport)
            {
                if (MessageBox.Show(
                    wizardBase,
                    Resources.strAWSImportJobWillBeCancelled,
                    wizardBase.Text,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    currentPlan.CancelImportJob();
                    planNameStep.ShowImportJobStatus = false;
                    planNameStep.ShowLinkInStatus = false;
                    connectionSelectionStep.Enabled = true;

                    if (currentPlan.Status != null)
                    {
                        currentPlan.Status.Description = string.Empty;
                        currentPlan.Status.SaveAlways();    
                    }
                    
                    currentPlan.ImportSettings = null;
                    PlanManager.SavePlan(currentPlan);
                }
                else
                {
                    // If the user declines, the option is ticked again. Turning it back on does
                    // not match the condition above, so the handler then does nothing.
                    planNameStep.UseAwsImportExport = true;
                }
            }
            
            return;
        }

        /// <summary>
        /// After the user confirms with OK, the import is marked Cancelled and the status text is
        /// refreshed from the S3 connection using the stored job ID.
        /// </summary>
        private void OnImportJobStatusLinkClicked(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                wizardBase,
                Resources.strAWSImportNotAllFilesCopied,
                wizardBase.Text,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Warning) == DialogResult.OK)
            {
                ErrorReporter.SetImportStatus(currentPlan, ImportStatus.Cancelled);

                planNameStep.ShowLinkInStatus = false;
                planNameStep.Status = ((S3Connection)currentPlan.GetActualConnection()).GetImportStatusDescription(currentPlan.ImportSettings.JobID);
            }

            return;
        }

        /// <summary>
        /// Builds new ImportSettings from the device page, creates the job on the S3 connection
        /// with the access keys and RRS choice, and stores the settings. The cursor is restored in
        /// all cases.
        /// </summary>
        private void OnCancelEvent(CancelEventArgs cancel)
        {
            wizardBase.Cursor = Cursors.WaitCursor;
            importSettings = new ImportSettings();
            importSettings.DevicePath = awsImportBackupDevice.DeviceFolder;
            importSettings.DeviceID = awsImportBackupDevice.DevicePlanId;

            try
            {
                string manifest;
                importSettings.JobID = ((S3Connection)Connection).CreateJob(
                    awsImportBackupDevice.DevicePlanId, 
                    awsImportBackupDevice.MasterStorageType, 
                    awsImportJobId.AwsAccessKey, 
                    awsImportJobId.AwsSecretAccessKey, 
                    compressionAndEncryptionPage.IsRrsEnabled(),
                    out manifest);

                BaseDatabaseUtil.SaveImportSettings(importSettings);

                awsImportSummary.DeviceId = awsImportBackupDevice.DevicePlanId;
                awsImportSummary.JobID = importSettings.JobID;
                // Subscribed each time a job is created, after removing any earlier subscription,
                // so one handler remains. It deletes the job that importSettings refers to at that moment.
                wizardBase.StepFormBackward -= AwsImportPageStepBackward;
                wizardBase.StepFormBackward += AwsImportPageStepBackward;
            }
            catch (Exception ex)
            {
                ErrorLogger.Error(Localization.StringTable.CreateImportJobFailed(), ex);
                MessageBox.Show(wizardBase, ex.Message, EngineSettings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                cancel.Cancel = true;
            }
            finally
            {
                wizardBase.Cursor = Cursors.Default;
            }
        }
		
		/// <summary>
		/// Deletes the job whose ID importSettings holds when the event fires. If OnCancelEvent was
		/// called again, that is the newest job.
		/// </summary>
		private void AwsImportPageStepBackward(object sender, EventArgs e)
        {
            ((S3Connection)Connection).DeleteJob(importSettings.JobID);
        }

        /// <summary>
        /// Once the import status page is reached, Back is disabled. The page is refreshed with the
        /// device ID and the current connection.
        /// </summary>
        private void updateVisibilityWithoutImportStep(object sender, EventArgs e)
        {
            wizardBase.ButtonBackEnabled = false;
            awsImportSummary.DeviceId = awsImportBackupDevice.DevicePlanId;
            awsImportSummary.Connection = Connection;
        }
        
        // summary page
        private void SummaryStepInitialize(object sender, EventArgs e)
        {
            // Collects each page's summary text in page order. Optional parts are added only when
            // they apply: mode and connection outside AsBackupSource, exclusions when any exist,
            // the full-backup schedule and pre/post actions when shown, and AWS import when
            // available.
            var summary = new StringBuilder();
            summary.AppendLine(planNameStep.SummaryText);
            summary.AppendLine();

            if (!FeatureFlags.AsBackupSource)
            {
                if (currentBackupMode != null)
                    summary.AppendLine(currentBackupMode.SummaryText);
                if (connectionSelectionStep != null)
                    summary.AppendLine(connectionSelectionStep.SummaryText);
            }

            // The source list is formatted by BackupPlanController. The excluded list below
            // follows the same format only when it is non-empty.
            summary.AppendFormat(Resources.strBackupSources, BackupPlanController.FormatPlanItems(backupSourcePage.SelectedItems));
            summary.AppendLine();
            if ( backupSourcePage.ExcludedItems != null && backupSourcePage.ExcludedItems.Count > 0 )
            {
                summary.AppendFormat(Resources.strBackupSourcesExcluded, BackupPlanController.FormatPlanItems(backupSourcePage.ExcludedItems));
                summary.AppendLine();
            }
            
            summary.AppendLine(filesForBackupPage.SummaryText);
            summary.AppendLine(compressionAndEncryptionPage.SummaryText);
            summary.AppendLine(purgePage.SummaryText);
            summary.AppendLine(schedulePage.SummaryText);
          
            if (scheduleFullBackup.ShowStep)
                summary.AppendLine(scheduleFullBackup.SummaryText);

            if (prePostActions.ShowStep && !string.IsNullOrEmpty(prePostActions.SummaryText))
                summary.Append(prePostActions.SummaryText);
                
            summary.AppendLine(notificationPage.SummaryText);
            
            if (IsAwsImportAvailable)
                {
                summary.AppendLine(awsImportSummary.SummaryText);
                }

            summaryPage.SummaryText = summary.ToString();
        }
        
        /// <summary>
        /// Commits the wizard's values to currentPlan and saves it. If plan editing is not allowed
        /// by the product resources, it throws before the plan is touched.
        /// </summary>
        private void OnSummaryStepBackward(CancelEventArgs e)
        {
            if (!ProductResources.AllowBackupPlanEdit)
                throw new Exception(string.Format(Properties.Resources.errorBackupIsNowAllowed, ProductResources.ProductPublisher, EngineSettings.SupportEmail));

            currentPlan.Name = planNameStep.PlanName;
            currentPlan.SavePlanInCloud = planNameStep.SavePlanInCloud;

            currentPlan.IsSimple = IsSimpleMode;
            currentPlan.CustomPath = CustomPath;
            currentPlan.UseDifferentialUpload = UseDifferential;
            currentPlan.AlwaysUseVSS = ForceUseVss;

            // Reads Connection.ID without a null check, so a connection must be chosen by this
            // point.
            currentPlan.ConnectionID = Connection.ID;
            currentPlan.Items = backupSourcePage.SelectedItems;
            currentPlan.ExcludedItems = backupSourcePage.ExcludedItems;
            
            currentPlan.BackupFilter = filesForBackupPage.Filter;
            currentPlan.ExcludeFodlerList = filesForBackupPage.SkipFolders;
            currentPlan.BackupEmptyFolders = filesForBackupPage.BackupEmptyFolders;
            currentPlan.BackupOnlyAfterUTC = filesForBackupPage.BackupOnlyAfterUTC;
            currentPlan.BackupOnlyModifiedDaysAgo = filesForBackupPage.BackupAfterDays;
            currentPlan.MaxFileSize = filesForBackupPage.MaxFileSize;
            
            // A hidden options page turns compression, encryption and RRS off. The compression
            // filter, SSE and filename-encryption settings keep the plan's earlier values.
            if (!compressionAndEncryptionPage.ShowStep)
            {
                currentPlan.UseCompression = false;
                currentPlan.UseEncryption = false;
                currentPlan.UseRRS = false;
            }
            else
            {
                currentPlan.UseCompression = compressionAndEncryptionPage.IsCompressionEnabled();
                currentPlan.CompressionFilter = compressionAndEncryptionPage.GetFilesFilter(); 
                
                currentPlan.UseEncryption = compressionAndEncryptionPage.IsEncryptionEnabled();
                // The algorithm, key size and password are overwritten only when encryption is on.
                // With encryption off, the old values remain in the plan.
                if (currentPlan.UseEncryption)
                {
                    currentPlan.EncryptionAlgorithm = compressionAndEncryptionPage.GetEncryptionAlgorithm();
                    currentPlan.EncryptionKeySize = compressionAndEncryptionPage.GetEncryptionKeySize();
                    currentPlan.EncryptionPassword = compressionAndEncryptionPage.GetEncryptionPassword();
                }

                currentPlan.UseRRS = compressionAndEncryptionPage.IsRrsEnabled();
                currentPlan.UseServerSideEncryption = compressionAndEncryptionPage.IsSseEnabled();
                currentPlan.SSEKMSKeyID = compressionAndEncryptionPage.GetSseKmsKeyId();
                    currentPlan.UseFileNameEncryption = compressionAndEncryptionPage.IsFilenameEncryptionEnabled();
            }
            
            // Actions are saved only from a shown page. Otherwise the plan keeps its earlier
            // actions.
            if (prePostActions.ShowStep)
                currentPlan.Actions = prePostActions.Actions;

            currentPlan.Notification = notificationPage.NotificationObject;
            currentPlan.WindowsEventLogNotification = notificationPage.WindowsEventLogNotificationSettings;

            purgePage.SaveDeleteSettings(currentPlan);

            currentPlan.Schedule = schedulePage.ScheduleObject;
            currentPlan.ForceMissedSchedule = schedulePage.ForceMissed;

            // A hidden full-backup page only disables the existing force-full schedule and leaves
            // its other settings as they were.
            if (scheduleFullBackup.ShowStep)
            {
                currentPlan.ForceFullSchedule = scheduleFullBackup.Schedule;
                currentPlan.ForceFullApplyDiffSizeCondition = scheduleFullBackup.UseDiffSizeCondition;
                currentPlan.ForceFullDiffSizeCondition = scheduleFullBackup.DiffSizeCondition;
            }
            else
            {
                currentPlan.ForceFullSchedule.Enabled = false;
            }

            if (FeatureFlags.IsPro)
            {
                // Only Pro builds touch ImportSettings. They keep the wizard's settings while
                // import is available, and clear them otherwise.
                currentPlan.ImportSettings = IsAwsImportAvailable ? importSettings : null;
            }
            
            PlanManager.SavePlan(currentPlan);
        }

        // backup process page
        private void backupProcessStepInitialize(object sender, EventArgs e)
        {
            // Pre-ticked when the plan was running at construction or uses a real-time schedule.
            backupProcessPage.Checked = isCurrentPlanRun || currentPlan.Schedule.RecurType == RecurType.Realtime;
        }
    }

    /// <summary>
    /// Same pages and handlers as the create wizard, with edit titles. The connection and import
    /// settings are preloaded from the plan.
    /// </summary>
    public class EditBackupPlanWizard : CreateBackupPlanWizard
    {
        public EditBackupPlanWizard(Plan bkpPlan)
            : base(bkpPlan)
        {
            wizardBase.Text = Resources.strEditBackupPlanWizard;
            introPage.Title = Resources.strEditBackupWelcomeTitle;
            introPage.Description = Resources.strEditBackupWelcomeDescription;
            // Setting the connection here, after the base constructor, lets the connection page
            // start from the plan's stored account.
            connectionSelectionStep.Connection = EngineSettings.Instance.GetAccountByID(bkpPlan.ConnectionID);
            
            backupProcessPage.Title = Resources.strEditBackupFinishTitle;

            // Keeps an existing import job in the plan when it is saved while import is still
            // available.
            importSettings = bkpPlan.ImportSettings;
        }
    }
}
