/*
 * Builds and drives a multi-step restore wizard that turns the user's choices into a restore plan
 * and hands it to PlanManager. The constructor creates each step, wires its activation and
 * validation handlers and adds it to restoreWizardControl. The data type picked in
 * DataTypeChoiceStep and the restore kind in RestoreKindStep then decide, through
 * restoreTypeStep_TypeChanged, which later steps are shown. Activation handlers copy values
 * forward from earlier steps (source selections, SQL instance, VMware host), and browserBuilder,
 * the browser for the selected connection, is shared by most of them. When the progress step
 * validates, progress_StepValidating builds or reuses CurrentRestorePlan, fills it from the steps
 * and adds it; a failure there cancels the move.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.WindowsServer;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Console.Wizard.BackupDatabase;
using TorbeRo.Backup.Console.Wizard.Common;
using TorbeRo.Backup.Console.Wizard.Restore;
using TorbeRo.Backup.Console.Wizard.VMWareBackup;
using TorbeRo.Wizard;
using ProductResources = TorbeRo.Backup.Product.Resources;

public class RestoreWizardForm : PlanWizardBase
{
    protected readonly RestorePlanName PlanNameStep;

    protected readonly DataTypeStep DataTypeChoiceStep;
    protected readonly RestoreTypeStep RestoreKindStep;

    protected readonly DatabaseInstanceStep DatabaseInstanceStep;

    protected readonly SelectHost VMwareHostStep;

    protected readonly Source SourceStep;

    protected readonly Destination DestinationStep;

    protected readonly DatabasesToRestore DatabasesStep;
    protected readonly VirtualMachinesToRestore VirtualMachinesStep;

    protected readonly DatabaseRestoreOptions DatabaseOptionsStep;
    protected readonly RestoreVMwareOptions VMwareOptionsStep;

    protected readonly DatabaseFilesRestoreOptions DatabaseFilesOptionsStep;

    protected readonly Encryption EncryptionStep;
    protected readonly RestoreScheduleStep ScheduleStep;
    protected readonly SmartRestoreStep SmartRestoreOptionsStep;

    protected readonly Progress ProgressStep;

    /// <summary>
    /// Read in three places: it hides DataTypeChoiceStep in UpdateAllowedDataTypes, keeps a plan's
    /// own SkipGlacierFiles choice in restoreTypeStep_TypeChanged, and makes the source step
    /// pre-check the plan's saved selections.
    /// </summary>
    protected bool IsPlanLoaded;

    /// <summary>
    /// Only read when building the summary text, where a non-null value adds a line naming this
    /// plan.
    /// </summary>
    protected BasePlan ExistingPlan;

    /// <summary>
    /// One-shot flag: when set, the first activation of the welcome step jumps straight to
    /// PlanNameStep, and the handler then clears it.
    /// </summary>
    protected bool ShouldAskPlanName;

    /// <summary>
    /// Starts as the plan passed to the constructor, or a new RestorePlan. progress_StepValidating
    /// can replace it with a plan class that matches the chosen data type before filling it in.
    /// </summary>
    protected BaseRestorePlan CurrentRestorePlan;

    public void SetPointInTime(DateTime pointInTime)
    {
        // DateTime.MaxValue is ignored, so the step keeps whatever point in time it already holds.
        if (pointInTime == DateTime.MaxValue)
            return;

        RestoreKindStep.PointInTime = pointInTime;
    }

    public void SetRestoreType(RestoreType type)
    {
        RestoreKindStep.Type = type;
    }

    public void SetPlanType(RestorePlanType type)
    {
        // Setting a type from outside also forces the data type step visible, even if
        // UpdateAllowedDataTypes would otherwise have hidden it.
        DataTypeChoiceStep.TypeOfData = type;
        DataTypeChoiceStep.ShowStep = true;
    }

    public RestoreWizardForm(BackupContext bb) : this(bb, new RestorePlan()) { }

    public RestoreWizardForm(BackupContext bb, BaseRestorePlan restorePlan)
    {
        // The product-level switch is checked before any step is built, so a disallowed wizard
        // throws with a message formatted from the publisher name and support email.
        if(!ProductResources.AllowRestoreWizardOpening)
            throw new Exception(string.Format(Resources.errorRestoreIsNowAllowed, ProductResources.ProductPublisher, EngineSettings.SupportEmail));

        CurrentRestorePlan = restorePlan;

        restoreWizardControl.Text = Resources.strRestoreWizard;
        // InnerWizard_Closing decides whether the wizard may close while a restore is running.
        restoreWizardControl.Closing += InnerWizard_Closing;

        welcomeStep.Title = Resources.strRestoreWelcomeTitle;
        welcomeStep.Description = Resources.strRestoreWelcomeDescription;
        welcomeStep.Picture = Resources.BackupWelcome;
        welcomeStep.OnStepActive += welcomeStep_OnStepActive;
        restoreWizardControl.AddStep(welcomeStep);
        // Browser-related steps are added right after the welcome step. The two storage steps may
        // not exist for every connection type, hence the null checks before their descriptions are
        // set.
        AddBrowserSteps();
          
        if (manageBucketStep != null)
            manageBucketStep.Description = Resources.strRestoreSelectStorageDescription;
        if (manageContainerStep != null)
			manageContainerStep.Description = Resources.strRestoreSelectStorageDescription;

        PlanNameStep = new RestorePlanName();
        PlanNameStep.StepValidating += sp_plan_name_StepValidating;
        // Validating the plan name sets the visibility of the schedule step and the finish
        // checkbox.
        restoreWizardControl.AddStep(PlanNameStep);

        DataTypeChoiceStep = new DataTypeStep();
        DataTypeChoiceStep.StepValidating += dataTypeStep_StepValidating;
        DataTypeChoiceStep.ShowStepChanged += dataTypeStep_ShowStepChanged;
        restoreWizardControl.AddStep(DataTypeChoiceStep);

        RestoreKindStep = new RestoreTypeStep();
        RestoreKindStep.TypeChanged += restoreTypeStep_TypeChanged;
        RestoreKindStep.OnStepActive += restoreTypeStep_OnStepActive;
        restoreWizardControl.AddStep(RestoreKindStep);

        DatabaseInstanceStep = new DatabaseInstanceStep();
        DatabaseInstanceStep.IsRestoreMode = true;
        // The database instance, VMware host, database, VM and option steps all start hidden;
        // restoreTypeStep_TypeChanged turns on the ones matching the chosen data type.
        DatabaseInstanceStep.ShowStep = false;
        restoreWizardControl.AddStep(DatabaseInstanceStep);

        VMwareHostStep = new SelectHost();
        VMwareHostStep.IsRestoreMode = true;
		VMwareHostStep.ShowStep = false;
        // The host step works on the same plan object the wizard starts with.
        VMwareHostStep.Plan = CurrentRestorePlan;
        restoreWizardControl.AddStep(VMwareHostStep);

        SourceStep = new Source();
        SourceStep.OnStepActive += originalSource_OnStepActive;
        restoreWizardControl.AddStep(SourceStep);

        DestinationStep = new Destination();
        DestinationStep.OnStepActive += destination_OnStepActive;
        DestinationStep.StepValidating += destination_StepValidating;
        restoreWizardControl.AddStep(DestinationStep);

        DatabasesStep = new DatabasesToRestore();
        DatabasesStep.OnStepActive += databasesToRestore_OnStepActive;
        DatabasesStep.ShowStep = false;
        restoreWizardControl.AddStep(DatabasesStep);

        VirtualMachinesStep = new VirtualMachinesToRestore();
        VirtualMachinesStep.OnStepActive += virtualMachinesToRestore_OnStepActive;
        VirtualMachinesStep.ShowStep = false;
        restoreWizardControl.AddStep(VirtualMachinesStep);

        DatabaseOptionsStep = new DatabaseRestoreOptions();
        DatabaseOptionsStep.OnStepActive += databaseRestoreOptions_OnStepActive;
        DatabaseOptionsStep.ShowStep = false;
        restoreWizardControl.AddStep(DatabaseOptionsStep);
        
        VMwareOptionsStep = new RestoreVMwareOptions();
        VMwareOptionsStep.OnStepActive += restoreVMWareOptions_OnStepActive;
        VMwareOptionsStep.ShowStep = false;
        restoreWizardControl.AddStep(VMwareOptionsStep);

        DatabaseFilesOptionsStep = new DatabaseFilesRestoreOptions();
        DatabaseFilesOptionsStep.OnStepActive += databaseFilesRestoreOptions_OnStepActive;
        DatabaseFilesOptionsStep.ShowStep = false;
        restoreWizardControl.AddStep(DatabaseFilesOptionsStep);

        EncryptionStep = new Encryption();
        EncryptionStep.Description = Resources.strRestoreEncryptionDescription;
        EncryptionStep.CheckBoxText = Resources.strRestoreEncryptionCheckboxText;
        EncryptionStep.SummaryEncryptionText = Resources.strRestoreSummaryEncryptionText;
        restoreWizardControl.AddStep(EncryptionStep);

        ScheduleStep = new RestoreScheduleStep();
        // Schedule, missed-run and retrieval-limit values are seeded from the current plan, so an
        // existing plan opens with its saved settings.
        ScheduleStep.ScheduleObject = CurrentRestorePlan.Schedule;
        ScheduleStep.ForceMissed = CurrentRestorePlan.ForceMissedSchedule;
        restoreWizardControl.AddStep(ScheduleStep);

        SmartRestoreOptionsStep = new SmartRestoreStep();
        SmartRestoreOptionsStep.LimitRestore = CurrentRestorePlan.LimitRestore;
        SmartRestoreOptionsStep.PeakRetrievalRate = CurrentRestorePlan.PeakRetrievalRateLimit;

        // Initial visibility follows the connection's restore-limit requirement, but only when a
        // browser already exists. restoreTypeStep_TypeChanged later recomputes it from the Glacier
        // option and cloud type.
        if (browserBuilder != null)
            SmartRestoreOptionsStep.ShowStep = browserBuilder.GetConnection().IsRestoreLimitRequired;
        SmartRestoreOptionsStep.OnStepActive += SmartRestoreStep_OnStepActive;
        restoreWizardControl.AddStep(SmartRestoreOptionsStep);


        // The notification step works on a clone of the global notification settings and is bound
        // to the wizard plan's own notification and event-log objects.
        NotificationStep = new RestoreNotificationStep()
                               {
                                   NotificationSettings = (GlobalNotificationSettings)(EngineSettings.Instance.NotificationSettings.Clone()),
                                   NotificationObject = GetWizardPlan().Notification,
                                   IsGenerateDetailedReportVisible = false,
                                   WindowsEventLogNotificationSettings = GetWizardPlan().WindowsEventLogNotification,
                                   ShowStep = true
                               };
        restoreWizardControl.AddStep(NotificationStep);

        ProgressStep = new Progress();
        ProgressStep.OnStepActive += progress_OnStepActive;
        ProgressStep.StepValidating += progress_StepValidating;

        restoreWizardControl.AddStep(ProgressStep);

        finishStep.Title = Resources.strRestorePlanCreated;
        finishStep.Description = string.Empty;
        finishStep.Checked = false;
        finishStep.CheckBoxText = Resources.strRunRestoreNow;
        finishStep.StepValidating += finishStep_StepValidating;
        restoreWizardControl.AddStep(finishStep);

        // At this point browserBuilder may still be null, in which case the data types are allowed
        // by feature flags alone. OnConnectionSelected runs this again once a connection is
        // chosen.
        UpdateAllowedDataTypes();

        // With bb given, its connection is added and made the browser. Without it and with cloud
        // services off, an already selected connection is required, otherwise construction fails.
        // With cloud services on, no browser is chosen here.
        if (bb != null)
        {
            AddConnection(bb.GetConnection());
            SetSelectedBrowser(GetSelectedConnection());
        }
        else if (!FeatureFlags.AllowCloudServices())
        {
            if (GetSelectedConnection() != null)
                SetSelectedBrowser(GetSelectedConnection());
            else
                throw new Exception(Localization.StringTable.DontHaveBrowser());
        }
    }

    /// <summary>
    /// Returns whichever plan object is current, which may differ from the constructor argument
    /// after progress_StepValidating swapped it.
    /// </summary>
    protected override BasePlan GetPlan()
    {
        return CurrentRestorePlan;
    }

    private void SetSelectedBrowser(BaseConnection connection)
    {
        // Reselecting the connection the browser already uses keeps the existing browser and its
        // state.
        if (browserBuilder != null && browserBuilder.GetConnection() == connection)
            return;

        // Every new browser starts with deleted, Exchange, database and VM items hidden;
        // bare-metal mode, PostgreSQL and file items follow the feature flags.
        browserBuilder = new BackupBrowser(connection, true, false);
        browserBuilder.SetShowDeletedItems(false);
        browserBuilder.SetAllowBareMetalMode(FeatureFlags.AllowBareMetalMode());
        browserBuilder.SetShowExchangeItems(false);
        browserBuilder.SetShowDatabaseItems(false);
        browserBuilder.SetShowVirtualMachineItems(false);
        browserBuilder.SetShowPostgreSqlItems(FeatureFlags.AllowRestorePostgreSql());
        browserBuilder.SetShowFileItems(FeatureFlags.AllowRestoreFile());
    }

    /// <summary>
    /// Reads the plan's restore type directly, with no null check on plan.
    /// </summary>
    protected static RestoreType GetRestoreType(BaseRestorePlan plan)
    {
        return plan.RestoreType;
    }

    /// <summary>
    /// Each data type is allowed only when its feature flag is on. When a browser exists and its
    /// catalog returns a non-null list, the type is narrowed to whether backups of that kind exist.
    /// For example, with the VMware flag on and a catalog that returns an empty list, VMware
    /// becomes false; if the catalog itself is null, it stays true.
    /// </summary>
    private void UpdateAllowedDataTypes()
    {
        bool am_allow_baremetal_restore = false;
        bool am_allow_systemstate_restore = false;
        if (FeatureFlags.AllowBareMetalIndicator())
        {
            am_allow_baremetal_restore = true;
            am_allow_systemstate_restore = true;

            if (browserBuilder != null)
            {
                SystemImageCatalog am_system_image_finder = SystemImageCatalog.Create(browserBuilder.GetConnection(),
                                                                                       browserBuilder.IsS3BackupVersion());
                // GetKinds is called again for each Any check, so one catalog answers both the
                // bare-metal and the system-state question.
                if (am_system_image_finder != null && am_system_image_finder.GetKinds() != null)
                {
                    am_allow_baremetal_restore = am_system_image_finder.GetKinds().Any(m => m.GetKind() == SystemImageBackupKinds.BareMetal);
                    am_allow_systemstate_restore = am_system_image_finder.GetKinds().Any(m => m.GetKind() == SystemImageBackupKinds.SystemState);
                }
            }
        }

        bool am_allow_mssql_restore = false;
        if (FeatureFlags.AllowRestoreDatabaseFeatures())
        {
            am_allow_mssql_restore = true;

            if (browserBuilder != null)
            {
                SqlDatabaseCatalog am_database_backup_version_finder = SqlDatabaseCatalog.Create(browserBuilder.GetConnection(),
                                                                                                browserBuilder.IsS3BackupVersion());
                if (am_database_backup_version_finder != null && am_database_backup_version_finder.GetVersionInfos() != null)
                {
                    am_allow_mssql_restore = am_database_backup_version_finder.GetVersionInfos().Count > 0;
                }
            }
        }

        bool am_allow_vmware_restore = false;
        if (FeatureFlags.AllowRestoreVMware())
        {
            am_allow_vmware_restore = true;

            if (browserBuilder != null)
            {
                VMwareHostProvider am_virtual_machines_backup_version_finder = VMwareHostProvider.Create(browserBuilder.GetConnection(),
                                                                                                        browserBuilder.IsS3BackupVersion());
                if (am_virtual_machines_backup_version_finder != null && am_virtual_machines_backup_version_finder.GetVersionInfos() != null)
                {
                    am_allow_vmware_restore = am_virtual_machines_backup_version_finder.GetVersionInfos().Any();
                }
            }
        }

        bool am_allow_hyperv_restore = false;
        if (FeatureFlags.AllowRestoreHyperV())
        {
            am_allow_hyperv_restore = true;
            if (browserBuilder != null)
            {
                HyperVCatalog am_virtual_machines_backup_version_finder = 
                    HyperVCatalog.Create(browserBuilder.GetConnection(),
                                         browserBuilder.IsS3BackupVersion());
                if (am_virtual_machines_backup_version_finder != null && am_virtual_machines_backup_version_finder.GetVersionInfos() != null)
                {
                    am_allow_hyperv_restore = am_virtual_machines_backup_version_finder.GetVersionInfos().Any();
                }
            }
        }

        bool am_allow_postgresql_restore = false;
        if (FeatureFlags.AllowRestorePostgreSql())
        {
            am_allow_postgresql_restore = true;

            // The PostgreSQL catalog is skipped entirely when the global S3 backup flag is on,
            // leaving the type allowed by its feature flag alone.
            if (!FeatureFlags.IsS3BackupVersion() && browserBuilder != null)
            {
                var am_database_backup_version_finder = PostgreSqlCatalog.Create(browserBuilder.GetConnection(),
                                                                                 browserBuilder.IsS3BackupVersion());
                if (am_database_backup_version_finder != null && am_database_backup_version_finder.GetVersionInfos() != null)
                {
                    am_allow_postgresql_restore = am_database_backup_version_finder.GetVersionInfos().Count > 0;
                }
            }
        }

        // File restore depends only on its feature flag, never on what the catalogs find.
        DataTypeChoiceStep.AllowFile = FeatureFlags.AllowRestoreFile();
        DataTypeChoiceStep.AllowBareMetal = am_allow_baremetal_restore;
        DataTypeChoiceStep.AllowSystemState = am_allow_systemstate_restore;
        DataTypeChoiceStep.AllowMSSQL = am_allow_mssql_restore;
        DataTypeChoiceStep.AllowVMware = am_allow_vmware_restore;
        DataTypeChoiceStep.AllowHyperV = am_allow_hyperv_restore;
        DataTypeChoiceStep.AllowPostgreSQL = am_allow_postgresql_restore;

        // A loaded plan already fixes its data type, so the choice step stays hidden whatever is
        // allowed.
        if (IsPlanLoaded)
        {
            DataTypeChoiceStep.ShowStep = false;
            return;
        }

        // For a new plan the step itself decides, through IsNeedToShow, whether the allowed types
        // warrant showing it.
        DataTypeChoiceStep.ShowStep = DataTypeChoiceStep.IsNeedToShow;
    }

    private void welcomeStep_OnStepActive(object sender, EventArgs e)
    {
        if (ShouldAskPlanName)
        {
            restoreWizardControl.MoveStep(PlanNameStep);
        }
        // Cleared after the first activation, so going back to the welcome step later does not
        // jump again.
        ShouldAskPlanName = false;
    }

    protected override void OnSelectionRefreshed(object sender, EventArgs e)
    {
        // Reads browserBuilder without a null check, so it relies on a browser having been created
        // before a refresh event arrives.
        SmartRestoreOptionsStep.ShowStep = browserBuilder.GetConnection().IsRestoreLimitRequired;
        base.OnSelectionRefreshed(sender, e);
    }

    protected override void OnConnectionSelected(BaseConnection connection)
    {
        // The order matters: the browser is replaced before UpdateAllowedDataTypes runs, because
        // that method queries catalogs through browserBuilder.
        base.OnConnectionSelected(connection);
        SetSelectedBrowser(connection);
        SmartRestoreOptionsStep.ShowStep = connection.IsRestoreLimitRequired;
        UpdateAllowedDataTypes();
    }

    private void sp_plan_name_StepValidating(CancelEventArgs e)
    {
        // A run-once restore needs no schedule, and the free edition never shows the schedule step
        // at all.
        ScheduleStep.ShowStep = !PlanNameStep.IsRunRestoreOnce;
        if (LicenseManager2.IsFreeEdition())
        {
            ScheduleStep.ShowStep = false;
        }
        // For run-once plans the finish checkbox is hidden but checked; otherwise it is shown and
        // cleared.
        finishStep.ShowCheckBox = !PlanNameStep.IsRunRestoreOnce;
        finishStep.Checked = PlanNameStep.IsRunRestoreOnce;
    }

    private void dataTypeStep_ShowStepChanged(object sender, EventArgs e)
    {
        // Only hiding the data type step has an effect: the instance and host steps that depend on
        // it are hidden too.
        if (DataTypeChoiceStep.ShowStep)
            return;

        DatabaseInstanceStep.ShowStep = false;
        VMwareHostStep.ShowStep = false;
    }

    private void dataTypeStep_StepValidating(CancelEventArgs e)
    {
    }

    private void restoreTypeStep_OnStepActive(object sender, EventArgs e)
    {
		// Manual restore is offered for every data type except Database, DatabaseFiles, VMware and
		// BareMetal.
		RestoreKindStep.AllowManuallyRestore = DataTypeChoiceStep.TypeOfData != RestorePlanType.Database &&
                                               DataTypeChoiceStep.TypeOfData != RestorePlanType.DatabaseFiles &&
                                               DataTypeChoiceStep.TypeOfData != RestorePlanType.VMware &&
		                                       DataTypeChoiceStep.TypeOfData != RestorePlanType.BareMetal;

        if (browserBuilder != null)
        {
            // The Glacier checkbox appears only when the connection's cloud type matches the
            // Glacier name from the string table.
            RestoreKindStep.GlacierCheckboxVisible = browserBuilder.GetConnection().CloudType == Localization.StringTable.GlacierCloudType();

            // Calling the TypeChanged handler directly recomputes step visibility on each entry to
            // this step, even if the user does not change the type. It sits inside the null check
            // because that handler dereferences browserBuilder.
            restoreTypeStep_TypeChanged(RestoreKindStep, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Maps the chosen data type to visible steps. Database shows the instance, databases and
    /// database-options steps; DatabaseFiles shows its options step; VMware shows host, VM and
    /// VMware-options steps. Every other type, for example HyperV or BareMetal, keeps only the
    /// destination step on.
    /// </summary>
    private void restoreTypeStep_TypeChanged(object sender, EventArgs e)
    {
        bool mssql = false;
        bool databases = false;
        bool vmware = false;
        bool file = true;
        bool databaseFiles = false;

        if (DataTypeChoiceStep.TypeOfData == RestorePlanType.Database)
        {
            mssql = true;
            databases = true;
            file = false;
        }
        else if (DataTypeChoiceStep.TypeOfData == RestorePlanType.DatabaseFiles)
        {
            databaseFiles = true;
            file = false;
        }
        else if (DataTypeChoiceStep.TypeOfData == RestorePlanType.VMware)
        {
            vmware = true;
            file = false;
        }

        DatabaseInstanceStep.ShowStep = mssql;
        DatabasesStep.ShowStep = databases;
        DatabaseOptionsStep.ShowStep = databases;
        DatabaseFilesOptionsStep.ShowStep = databaseFiles;
        DestinationStep.ShowStep = file;
		
        // The chained assignment gives all three VMware steps the same visibility.
        VMwareHostStep.ShowStep = VirtualMachinesStep.ShowStep = VMwareOptionsStep.ShowStep = vmware;

        if (DataTypeChoiceStep.TypeOfData == RestorePlanType.SystemState)
        {
            // System-state restores with Default or ToPointInTime need no item selection, so the
            // source step is hidden. Every other type or restore kind shows it.
            if (RestoreKindStep.Type == RestoreType.Default
                || RestoreKindStep.Type == RestoreType.ToPointInTime)
            {
                SourceStep.ShowStep = false;
            }
            else
            {
                SourceStep.ShowStep = true;
            }
        }
        else
        {
            SourceStep.ShowStep = true;
        }
        // The smart-restore step is shown for Glacier files or for the storage service cloud type,
        // and hidden otherwise. This overrides the visibility set from IsRestoreLimitRequired.
        if (RestoreKindStep.RestoreGlacierFiles || browserBuilder.GetConnection().CloudType == Localization.StringTable.StorageServiceName())
        {
            SmartRestoreOptionsStep.ShowStep = true;
            
            // A new plan defaults to skipping Glacier files, while a loaded plan keeps the value
            // it came with.
            if (!IsPlanLoaded)
                SmartRestoreOptionsStep.SkipGlacierFiles = true;
        }
        else
        {
            SmartRestoreOptionsStep.ShowStep = false;
        }
    }

    private void originalSource_OnStepActive(object sender, EventArgs e)
    {
        RestorePlanType restorePlanType = DataTypeChoiceStep.TypeOfData;
        // Item-based types get a tree of items, while Exchange and HyperV pick whole versions. A
        // type not listed here leaves ControlType as it was.
        switch (restorePlanType)
        {
            case RestorePlanType.File:
            case RestorePlanType.Database:
            case RestorePlanType.DatabaseFiles:
            case RestorePlanType.VMware:
            case RestorePlanType.BareMetal:
            case RestorePlanType.SystemState:
                SourceStep.ControlType = Source.ControlMode.Items;
                break;

            case RestorePlanType.Exchange:
            case RestorePlanType.HyperV:
                SourceStep.ControlType = Source.ControlMode.Versions;

                // The point in time is passed on only for ToPointInTime restores, so Default
                // restores let the step choose versions without it.
                if (RestoreKindStep.Type == RestoreType.ToPointInTime)
                    SourceStep.PointInTime = RestoreKindStep.PointInTime;

                break;
        }

        SourceStep.Browser = browserBuilder;

        if (IsPlanLoaded)
        {
            // For a loaded plan, the saved selections are pushed into the source step before the
            // tree is filled. Each cast relies on the plan object's class matching its
            // RestorePlanType.
            switch (CurrentRestorePlan.RestorePlanType)
            {
                case RestorePlanType.Database:
                    SourceStep.CheckedMSSQLDatabases = ((DatabaseSelector)CurrentRestorePlan).GetSelectedDatabases();
                    break;

                case RestorePlanType.DatabaseFiles:
                    SourceStep.CheckedMSSQLDatabases = ((DatabaseSelector)CurrentRestorePlan).GetSelectedDatabases();
                    break;

                case RestorePlanType.VMware:
                    SourceStep.CheckedVirtualMachines = ((IVirtualMachineRestorePlan)CurrentRestorePlan).GetVirtualMachines();
                    break;
                default:
                    SourceStep.CheckedPlanItems = ((RestorePlan)CurrentRestorePlan).Items;
                    SourceStep.CheckedPlanVersions = ((RestorePlan)CurrentRestorePlan).Versions;
                    SourceStep.RestoreSourcePrefix = CurrentRestorePlan.RestoreSourcePrefix;
                    break;
            }
        }

        SourceStep.RestoreType = RestoreKindStep.Type;
        SourceStep.TypeOfData = DataTypeChoiceStep.TypeOfData;

        // Filled last, after browser, selections, restore type and data type are all set, since
        // the tree is built from them.
        SourceStep.FillTreeView();
    }

    /// <summary>
    /// Returns false for custom history paths and for paths beginning, case-insensitively, with the
    /// Exchange, database, cloud or HV folder names; any other path gives true. For example, a path
    /// starting with DatabaseFolderName gives false.
    /// </summary>
    private bool IsPathComingFromLocalGarneVio(string path)
    {
        if (HistoryPathHelper.IsCustomPath(path))
            return false;
        if (path.StartsWith(HistoryPathHelper.ExchangeFolderName, StringComparison.OrdinalIgnoreCase))
            return false;
        if (path.StartsWith(HistoryPathHelper.DatabaseFolderName, StringComparison.OrdinalIgnoreCase))
            return false;
        if (path.StartsWith(HistoryPathHelper.CloudFolderName, StringComparison.OrdinalIgnoreCase))
            return false;
        if (path.StartsWith(HistoryPathHelper.HVFolderName, StringComparison.OrdinalIgnoreCase))
            return false;
        return true;
    }

    private void destination_OnStepActive(object sender, EventArgs e)
    {
        bool useOriginOnly = false;
        // The per-item path scan runs only for S3 backup versions; other backups skip it and show
        // the destination warning instead.
        bool isServiceBackup = !browserBuilder.IsS3BackupVersion();
        if (!isServiceBackup)
        {
            // The first checked item or version whose history path fails
            // IsPathComingFromLocalGarneVio sets useOriginOnly and ends the scan. Versions are
            // checked only when no item has already set it.
            foreach (PlanItem item in SourceStep.CheckedPlanItems)
            {
                if (!IsPathComingFromLocalGarneVio(HistoryPathHelper.GetHistoryPathFromLocal(item.Path, null, null)))
                {
                    useOriginOnly = true;
                    break;
                }
            }

            if (!useOriginOnly && SourceStep.CheckedPlanVersions != null)
            {
                foreach (RestoreVersion v in SourceStep.CheckedPlanVersions)
                {
                    if (!IsPathComingFromLocalGarneVio(HistoryPathHelper.GetHistoryPathFromLocal(v.Path, null, null)))
                    {
                        useOriginOnly = true;
                        break;
                    }
                }
            }
        }

        // These four data types always set the flag, whatever the path scan found.
        if (DataTypeChoiceStep.TypeOfData == RestorePlanType.Exchange
            || DataTypeChoiceStep.TypeOfData == RestorePlanType.HyperV
            || DataTypeChoiceStep.TypeOfData == RestorePlanType.BareMetal 
            || DataTypeChoiceStep.TypeOfData == RestorePlanType.SystemState
            )
            useOriginOnly = true;

        DestinationStep.SetWarningVisible(isServiceBackup);
        DestinationStep.SetOriginalLocationEnabled(useOriginOnly);
    }

    private void destination_StepValidating(CancelEventArgs e)
    {
        // The default path is saved before the checks below, so it is stored even if the user then
        // cancels at the folder prompt.
        if (DestinationStep.SaveAsDefault)
            DestinationStep.SaveDefaultRestorePath();

        // No prompt is needed when restoring to the original location or to a folder that already
        // exists.
        if (DestinationStep.UseOriginalLocaiton || DestinationStep.PathIsExist)
            return;

        // The question defaults to No; answering No cancels validation and keeps the user on the
        // destination step.
        if (DialogResult.No == MessageBox.Show(
             restoreWizardControl,
             Resources.strCreateFolder,
             restoreWizardControl.Text,
             MessageBoxButtons.YesNo,
             MessageBoxIcon.Question,
             MessageBoxDefaultButton.Button2))
        {
            e.Cancel = true;
        }
    }

    private void databasesToRestore_OnStepActive(object sender, EventArgs e)
    {
        // Copied on every activation, so going back and changing the source or instance refreshes
        // this step.
        DatabasesStep.MSSQLDatabases = SourceStep.CheckedMSSQLDatabases;
        DatabasesStep.SQLInstance = DatabaseInstanceStep.Instance;
    }

    private void databaseRestoreOptions_OnStepActive(object sender, EventArgs e)
    {
        // The options step reads the instance chosen earlier, on each activation.
        DatabaseOptionsStep.SQLInstance = DatabaseInstanceStep.Instance;
    }

    private void databaseFilesRestoreOptions_OnStepActive(object sender, EventArgs e)
    {
    }

    private void virtualMachinesToRestore_OnStepActive(object sender, EventArgs e)
    {
        // The VM list and host connection come from the source and host steps each time this step
        // opens.
        VirtualMachinesStep.VirtualMachines = SourceStep.CheckedVirtualMachines;
        VirtualMachinesStep.Host = VMwareHostStep.Host;
        VirtualMachinesStep.VMwareInstance = VMwareHostStep.VMInstanceWrapper;
    }

    private void restoreVMWareOptions_OnStepActive(object sender, EventArgs e)
    {
        VMwareOptionsStep.Host = VMwareHostStep.Host;
        VMwareOptionsStep.VMwareInstance = VMwareHostStep.VMInstanceWrapper;
    }

    private void SmartRestoreStep_OnStepActive(object sender, EventArgs e)
    {
        // The skip-Glacier radio button is shown only when the connection's cloud type is Glacier.
        SmartRestoreOptionsStep.SkipGlacierFilesRadiobuttonVisisble = browserBuilder.GetConnection().CloudType == Localization.StringTable.GlacierCloudType();
    }

    private void progress_OnStepActive(object sender, EventArgs e)
    {
        // Builds the summary in a fixed order: plan name, optional bucket and prefix, existing
        // plan, restore kind, then each visible step. Encryption and schedule lines are added even
        // when those steps are hidden.
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(PlanNameStep.SummaryText);

        // Bucket and backup prefix lines appear only with cloud services on and anonymous restore
        // off.
        if (FeatureFlags.AllowCloudServices() && !FeatureFlags.AnonymousRestore())
        {
            builder.AppendFormat(Resources.strBucketName, GetSelectedConnection().Bucket);
            builder.AppendLine();

            builder.AppendFormat(Resources.strBackupPrefix, GetSelectedConnection().BackupPath);
            builder.AppendLine();
        }
        if (ExistingPlan != null)
        {
            builder.AppendFormat(Resources.strRestoreBackupPlan, ExistingPlan.Name);
            builder.AppendLine();
        }

        builder.AppendLine(RestoreKindStep.SummaryText);
        if (SourceStep.ShowStep)
            builder.AppendLine(SourceStep.SummaryText);
        if (DestinationStep.ShowStep)
            builder.AppendLine(DestinationStep.SummaryText);
        
        if (DatabaseInstanceStep.ShowStep)
            builder.AppendLine(DatabaseInstanceStep.SummaryText);
        
        if (VMwareHostStep.ShowStep)
            builder.AppendLine(VMwareHostStep.SummaryText);
        
        if (DatabasesStep.ShowStep)
            builder.AppendLine(DatabasesStep.SummaryText);
        
        if (VirtualMachinesStep.ShowStep)
            builder.AppendLine(VirtualMachinesStep.SummaryText);
        
        if (DatabaseOptionsStep.ShowStep)
            builder.AppendLine(DatabaseOptionsStep.SummaryText);

        if (VMwareOptionsStep.ShowStep)
            builder.AppendLine(VMwareOptionsStep.SummaryText);

        if (DatabaseFilesOptionsStep.ShowStep)
            builder.AppendLine(DatabaseFilesOptionsStep.SummaryText);

        builder.AppendLine(EncryptionStep.SummaryText);

        builder.AppendLine(ScheduleStep.SummaryText);

        if (SmartRestoreOptionsStep.ShowStep)
            builder.AppendLine(SmartRestoreOptionsStep.SummaryText);

        if (NotificationStep.ShowStep)
            builder.AppendLine(NotificationStep.SummaryText);

        ProgressStep.Comment = Resources.strClickNextToCreateRestorePlan;
        ProgressStep.SummaryText = builder.ToString();
    }

    private void progress_StepValidating(CancelEventArgs e)
    {
        try
        {
            // A new plan object is created when there is none, or when the data type step is
            // visible and its type differs from the plan's. For example, a loaded file plan
            // switched to Database becomes a fresh RestoreDatabasePlan. When the step is hidden,
            // the existing object is kept.
            if (CurrentRestorePlan == null || (DataTypeChoiceStep.ShowStep && (CurrentRestorePlan.RestorePlanType != DataTypeChoiceStep.TypeOfData)))
            {
                switch (DataTypeChoiceStep.TypeOfData)
                {
                    case RestorePlanType.Database:
                        CurrentRestorePlan = new RestoreDatabasePlan();
                        break;
                    case RestorePlanType.DatabaseFiles:
                        CurrentRestorePlan = new RestoreDatabaseFilesPlan();
                        break;
                    case RestorePlanType.VMware:
                        CurrentRestorePlan = new RestoreVirtualMachinesESXiPlan();
                        break;
                    default:
                        CurrentRestorePlan = new RestorePlan();
                        break;
                }
            }

            // A browser picked in the source step takes precedence over the wizard's browser for
            // the connection ID and prefix.
            BackupContext originalSourceBrowser = SourceStep.GetBrowser() ?? browserBuilder;
            CurrentRestorePlan.ConnectionID = originalSourceBrowser.GetConnection().ID;

            // Non-S3 backups record the connection's backup path as source prefix; S3 backup
            // versions clear it to null.
            if (!originalSourceBrowser.IsS3BackupVersion())
                CurrentRestorePlan.RestoreSourcePrefix = originalSourceBrowser.GetConnection().BackupPath;
            else
                CurrentRestorePlan.RestoreSourcePrefix = null;

            CurrentRestorePlan.Name = PlanNameStep.PlanName;
            // Run-once plans are deleted immediately and leave SavePlanInCloud untouched; other
            // plans are kept and take the cloud-save choice.
            if (PlanNameStep.IsRunRestoreOnce)
                CurrentRestorePlan.DeletePlan = DeletePlan.Immediately;
            else
            {
                CurrentRestorePlan.SavePlanInCloud = PlanNameStep.SavePlanInCloud;
                CurrentRestorePlan.DeletePlan = DeletePlan.Never;
            }
            
            CurrentRestorePlan.RestorePlanType = DataTypeChoiceStep.TypeOfData;
            CurrentRestorePlan.RestoreType = RestoreKindStep.Type;
            CurrentRestorePlan.PointInTime = RestoreKindStep.PointInTime;

            // The first pass stores connection-level details: SQL instance credentials, selected
            // database files, or VMware host, vCenter and login. The default branch stores the
            // checked items and versions.
            switch (CurrentRestorePlan.RestorePlanType)
            {
                case RestorePlanType.Database:
                    ((RestoreDatabasePlan) CurrentRestorePlan).DestinationInstanceName = DatabaseInstanceStep.Instance.Server;
                    ((RestoreDatabasePlan) CurrentRestorePlan).WindowsAuthentication = DatabaseInstanceStep.Instance.IsWindowsAuthentication;
                    ((RestoreDatabasePlan) CurrentRestorePlan).UserName = DatabaseInstanceStep.Instance.Login;
                    ((RestoreDatabasePlan) CurrentRestorePlan).Password = DatabaseInstanceStep.Instance.Password;
                    break;
                case RestorePlanType.DatabaseFiles:
                    ((DatabaseSelector)CurrentRestorePlan).SetSelectedDatabases(SourceStep.CheckedMSSQLDatabases);
                    break;
                case RestorePlanType.VMware:
                    ((IVirtualMachineRestorePlan) CurrentRestorePlan).SetHost(VMwareHostStep.Host);

                    // The vCenter is written only when one was entered, otherwise the plan keeps
                    // its previous value.
                    if (!string.IsNullOrEmpty(VMwareHostStep.VCenter))
                    {
                        ((RestoreVirtualMachinesESXiPlan)CurrentRestorePlan).VCenter = VMwareHostStep.VCenter;                            
                    }

                    ((IVirtualMachineRestorePlan) CurrentRestorePlan).SetLogin(VMwareHostStep.Login);
                    ((IVirtualMachineRestorePlan) CurrentRestorePlan).SetPassword(VMwareHostStep.Password);
                    break;
                default:
                    ((RestorePlan)CurrentRestorePlan).Items = SourceStep.CheckedPlanItems;
                    ((RestorePlan)CurrentRestorePlan).Versions = SourceStep.CheckedPlanVersions;
                    break;
            }

            // For Exchange and HyperV, any non-Default restore takes its point in time from the
            // source step, replacing the value just copied from RestoreKindStep.
            if (DataTypeChoiceStep.TypeOfData == RestorePlanType.Exchange
                || DataTypeChoiceStep.TypeOfData == RestorePlanType.HyperV)
            {
                if (RestoreKindStep.Type != RestoreType.Default)
                    CurrentRestorePlan.PointInTime = SourceStep.PointInTime;
            }

            // The second pass stores per-type restore options: databases and file paths,
            // destination folder and naming, VM list and behavior, or destination and overwrite
            // flags for files.
            switch (CurrentRestorePlan.RestorePlanType)
            {
                case RestorePlanType.Database:
                    ((DatabaseSelector) CurrentRestorePlan).SetSelectedDatabases(
                        DatabasesStep.MSSQLDatabases);
                    ((RestoreDatabasePlan) CurrentRestorePlan).Overwrite = DatabasesStep.Overwrite;

                    ((RestoreDatabasePlan) CurrentRestorePlan).DataPath = DatabaseOptionsStep.DataFilePath;
                    ((RestoreDatabasePlan) CurrentRestorePlan).LogPath = DatabaseOptionsStep.LogFilePath;

                    ((RestoreDatabasePlan) CurrentRestorePlan).FileMask = DatabaseOptionsStep.FileNameTemplate;
                    ((RestoreDatabasePlan)CurrentRestorePlan).CloseConnection = DatabaseOptionsStep.CloseExistingConnections;
                    break;
                case RestorePlanType.DatabaseFiles:
                    ((RestoreDatabaseFilesPlan)CurrentRestorePlan).Destination = DatabaseFilesOptionsStep.BackupFolder;
                    ((RestoreDatabaseFilesPlan)CurrentRestorePlan).CreateFolderForEachDatabase = DatabaseFilesOptionsStep.CreateFolderForDatabase;

                    ((RestoreDatabaseFilesPlan)CurrentRestorePlan).FileNameTemplate = DatabaseFilesOptionsStep.BackupFileTemplate;

                    break;
                case RestorePlanType.VMware:
                    ((IVirtualMachineRestorePlan) CurrentRestorePlan).SetVirtualMachines(VirtualMachinesStep.VirtualMachines);
                    ((IVirtualMachineRestorePlan) CurrentRestorePlan).SetOverwrite(VirtualMachinesStep.Overwrite);
                    ((RestoreVirtualMachinesESXiPlan) CurrentRestorePlan).Datastore = VMwareOptionsStep.Datastore;
                    ((IVirtualMachineRestorePlan) CurrentRestorePlan).SetVMRestoreBehavior(VMwareOptionsStep.VMRestoreBehavior);
                    ((IVirtualMachineRestorePlan) CurrentRestorePlan).SetPowerOn(VMwareOptionsStep.PowerOnAfterRestore);
                    break;
                default:
                    ((RestorePlan)CurrentRestorePlan).Destination = DestinationStep.Path;
                    ((RestorePlan)CurrentRestorePlan).RestoreToOriginalLocation = DestinationStep.UseOriginalLocaiton;
                    ((RestorePlan)CurrentRestorePlan).SkipExistingFiles = !DestinationStep.OverwriteExistedFiles;
                    ((RestorePlan)CurrentRestorePlan).OnlyNewFiles = DestinationStep.RestoreOnlyNewFiles;
                    break;
            }

            CurrentRestorePlan.UseEncryption = EncryptionStep.EncryptionIsEnabled;
            CurrentRestorePlan.EncryptionPassword = EncryptionStep.Password;
            // A hidden schedule step disables the plan's existing schedule and clears sync and
            // missed-run flags rather than replacing the schedule object.
            if (ScheduleStep.ShowStep)
            {
                CurrentRestorePlan.Schedule = ScheduleStep.ScheduleObject;
                CurrentRestorePlan.SyncBeforeRun = ScheduleStep.IsSynchronizeRepository;
                CurrentRestorePlan.ForceMissedSchedule = ScheduleStep.ForceMissed;
            }
            else
            {
                CurrentRestorePlan.Schedule.Enabled = false;
                CurrentRestorePlan.SyncBeforeRun = false;
                CurrentRestorePlan.ForceMissedSchedule = false;
            }

            // Without Glacier files and outside the storage service, LimitRestore is set true with
            // a peak rate of 0. Otherwise the smart-restore step's values are used when it is
            // visible, and limiting is turned off when it is not.
            if (!RestoreKindStep.RestoreGlacierFiles && originalSourceBrowser.GetConnection().CloudType != Localization.StringTable.StorageServiceName())
            {
                CurrentRestorePlan.LimitRestore = true;
                CurrentRestorePlan.PeakRetrievalRateLimit = 0;
            }
            else if (SmartRestoreOptionsStep.ShowStep)
            {
                CurrentRestorePlan.LimitRestore = SmartRestoreOptionsStep.LimitRestore;
                CurrentRestorePlan.PeakRetrievalRateLimit = SmartRestoreOptionsStep.PeakRetrievalRate;
            }
            else
            {
                CurrentRestorePlan.LimitRestore = false;
            }

            // Notification settings are written to the wizard plan only when the notification step
            // is visible.
            if (NotificationStep.ShowStep)
            {
                GetWizardPlan().Notification = NotificationStep.NotificationObject;
                GetWizardPlan().WindowsEventLogNotification = NotificationStep.WindowsEventLogNotificationSettings;
            }

            // The host password is remembered only after the plan has been added without an
            // exception.
            PlanManager.AddPlan(CurrentRestorePlan);
            VMwareHostStep.RememberPassword();
        }
        catch(Exception ex)
        {
            ErrorLogger.WriteLine(Localization.StringTable.ErrorCreateRestorePlan(), ex);
            MessageBox.Show(ex.Message, restoreWizardControl.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Any failure is logged and shown, and cancelling keeps the wizard on the progress
            // step so nothing moves on without a saved plan.
            e.Cancel = true;
        }
    }

    private void InnerWizard_Closing(object sender, CancelEventArgs e)
    {
        // While a restore runs, closing is always cancelled. Answering Yes only disables the
        // Cancel button; the wizard stays open either way.
        if (ProgressStep.IsRunning)
        {
            DialogResult result = MessageBox.Show(
                restoreWizardControl,
                Resources.strDoYouWantStopRestoring, restoreWizardControl.Text,
				MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                restoreWizardControl.ButtonCancelEnabled = false;
            }
            e.Cancel = true;
            return;
        }

        // Closing from the last step suppresses the exit message.
        if (restoreWizardControl.IsLastStep)
            restoreWizardControl.ShowExitMessage = false;

    }
}
