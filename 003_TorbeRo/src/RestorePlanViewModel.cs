/*
 * Loads an existing restore plan into the steps of a restore wizard so its pages open pre-filled.
 * The first constructor copies the settings every plan shares, then switches on the plan type,
 * casting to the matching concrete plan class to fill the type-specific steps. It ends with
 * encryption and schedule settings. The second constructor runs the first, then overwrites the
 * plan name with a dated default, links the plan to a backup plan's connection and asks for a
 * name.
 */
using System;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Plan.VM;

public class RestorePlanViewModel : RestoreWizardForm
{
    public RestorePlanViewModel(BackupContext context, BaseRestorePlan oWizardSettings)
        : base(context, oWizardSettings)
    {
        // IsPlanLoaded and CurrentRestorePlan are set before the step values below are filled from
        // the plan.
        IsPlanLoaded = true;
        CurrentRestorePlan = oWizardSettings;
        PlanNameStep.PlanName = CurrentRestorePlan.Name;
        PlanNameStep.SavePlanInCloud = CurrentRestorePlan.SavePlanInCloud;
        // Run-once is true only when DeletePlan equals DeleteAfterRun; every other DeletePlan
        // value leaves it false.
        PlanNameStep.IsRunRestoreOnce = (oWizardSettings.DeletePlan == DeletePlan.DeleteAfterRun);
        DataTypeChoiceStep.TypeOfData = oWizardSettings.RestorePlanType;
        // The data type is already known from the plan, so its step is hidden; the second
        // constructor shows it again for database plans.
        DataTypeChoiceStep.ShowStep = false;

        RestoreKindStep.Type = GetRestoreType(CurrentRestorePlan);
        RestoreKindStep.PointInTime = CurrentRestorePlan.PointInTime;
        // The flag is true when the restore is not limited or a peak retrieval rate is set. For
        // example, LimitRestore true with a rate of 0 gives false, which hides the Glacier
        // checkbox and leaves it unchecked.
        bool bGlacierFiled = !CurrentRestorePlan.LimitRestore || CurrentRestorePlan.PeakRetrievalRateLimit != 0;
        RestoreKindStep.GlacierCheckboxVisible = bGlacierFiled;
        RestoreKindStep.RestoreGlacierFiles = bGlacierFiled;

        // Each case casts CurrentRestorePlan to one concrete class, so the plan's RestorePlanType
        // must agree with its runtime class or the cast throws InvalidCastException.
        switch (CurrentRestorePlan.RestorePlanType)
        {
            case RestorePlanType.MSSQLDatabases:
                // The credentials object is built from the destination instance name, then the
                // authentication fields are copied onto it.
                ConnectionCredentials dbInstance = new ConnectionCredentials(((RestoreDatabasePlan)CurrentRestorePlan).DestinationInstanceName);
                dbInstance.IsWindowsAuthentication = ((RestoreDatabasePlan)CurrentRestorePlan).WindowsAuthentication;
                dbInstance.Login = ((RestoreDatabasePlan)CurrentRestorePlan).UserName;
                dbInstance.Password = ((RestoreDatabasePlan)CurrentRestorePlan).Password;

                DatabaseInstanceStep.Instance = dbInstance;

                SourceStep.CheckedMSSQLDatabases = ((RestoreDatabasePlan)CurrentRestorePlan).GetDatasourcesSet();
                DatabasesStep.Overwrite = ((RestoreDatabasePlan)CurrentRestorePlan).Overwrite;
                DatabaseOptionsStep.DataFilePath = ((RestoreDatabasePlan)CurrentRestorePlan).DataPath;
                DatabaseOptionsStep.LogFilePath = ((RestoreDatabasePlan)CurrentRestorePlan).LogPath;
                DatabaseOptionsStep.FileNameTemplate = ((RestoreDatabasePlan)CurrentRestorePlan).FileMask;
                DatabaseOptionsStep.CloseExistingConnections = ((RestoreDatabasePlan)CurrentRestorePlan).CloseConnection;
                break;
            case RestorePlanType.MSSQLDatabaseFiles:
                SourceStep.CheckedMSSQLDatabases = ((RestoreDatabaseFilesPlan)CurrentRestorePlan).GetDatasourcesSet();
                DatabaseFilesOptionsStep.BackupFolder = ((RestoreDatabaseFilesPlan)CurrentRestorePlan).Destination;
                DatabaseFilesOptionsStep.CreateFolderForDatabase =
                    ((RestoreDatabaseFilesPlan)CurrentRestorePlan).CreateFolderForEachDatabase;

                DatabaseFilesOptionsStep.BackupFileTemplate = ((RestoreDatabaseFilesPlan)CurrentRestorePlan).FileNameTemplate;
                break;
            case RestorePlanType.VMWareESXi:
                VMwareHostStep.Server = ((RestoreVirtualMachinesESXiPlan)CurrentRestorePlan).ConnectionHost;
                VMwareHostStep.Login = ((RestoreVirtualMachinesESXiPlan)CurrentRestorePlan).User;
                VMwareHostStep.Password = ((RestoreVirtualMachinesESXiPlan)CurrentRestorePlan).Password;

                SourceStep.CheckedVirtualMachines = ((RestoreVirtualMachinesESXiPlan)CurrentRestorePlan).GetVirtualMachinesSet();

                VirtualMachinesStep.Overwrite = ((RestoreVirtualMachinesESXiPlan)CurrentRestorePlan).GetOverwriteSet();
                VMwareOptionsStep.Datastore = ((RestoreVirtualMachinesESXiPlan)CurrentRestorePlan).Datastore;
                VMwareOptionsStep.VMRestoreBehavior = ((RestoreVirtualMachinesESXiPlan)CurrentRestorePlan).VMBehavior;
                VMwareOptionsStep.PowerOnAfterRestore = ((RestoreVirtualMachinesESXiPlan)CurrentRestorePlan).RequirePowerOn();
                break;
            default:
                // Every type without its own case falls here and is treated as a plain
                // RestorePlan.
                DestinationStep.Path = ((RestorePlan)CurrentRestorePlan).Destination;
                DestinationStep.UseOriginalLocaiton = ((RestorePlan)CurrentRestorePlan).RestoreToOriginalLocation;
                // Overwriting is the inverse of skipping, so a plan with SkipExistingFiles false
                // opens with overwrite checked.
                DestinationStep.OverwriteExistedFiles = !((RestorePlan)CurrentRestorePlan).SkipExistingFiles;
                DestinationStep.RestoreOnlyNewFiles = ((RestorePlan)CurrentRestorePlan).OnlyNewFiles;
                break;
        }

        EncryptionStep.EncryptionIsEnabled = CurrentRestorePlan.UseEncryption;
        EncryptionStep.Password = CurrentRestorePlan.EncryptionPassword;

        ScheduleStep.ScheduleObject = CurrentRestorePlan.Schedule;
        ScheduleStep.IsSynchronizeRepository = CurrentRestorePlan.SyncBeforeRun;

    }

    /// <summary>
    /// Chaining to the other constructor means all step values are filled from the plan before the
    /// changes below.
    /// </summary>
    public RestorePlanViewModel(BackupContext context, BaseRestorePlan oWizardSettings, BaseBackupPlan oBackupPlanSettings) : this(context, oWizardSettings)
    {
        // The name is set after the chained constructor has already copied the plan's name into
        // PlanNameStep, so the wizard page is given the dated default as well.
        oWizardSettings.Name = String.Format(Resources.strPlanName, DateTime.Now);
        PlanNameStep.PlanName = oWizardSettings.Name;

        // The connection ID is copied only when a backup plan is given, but ExistingPlan is
        // assigned either way and may be null.
        if (oBackupPlanSettings != null)
        {
            oWizardSettings.ConnectionID = oBackupPlanSettings.ConnectionID;
        }
        ExistingPlan = oBackupPlanSettings;
        ShouldAskPlanName = true;

        // The is-test also matches classes derived from RestoreDatabasePlan, so their data type
        // step is shown as well.
        if (oWizardSettings is RestoreDatabasePlan)
        {
            DataTypeChoiceStep.ShowStep = true;
        }

    }
}
