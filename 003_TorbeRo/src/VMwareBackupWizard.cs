/*
 * Builds and runs the plan wizard for VMware virtual machine backups and serves as the base for
 * the Hyper-V wizard. InitializeSteps fills each step from the shared VmPlan and adds the steps in
 * page order. Step events pass the host connection to the machine list, check socket counts
 * against the license limit and compose the summary. When the summary step moves on, the values
 * are copied back into VmPlan and saved through PlanManager. Throughout, an empty plan name is
 * taken as a new plan and a non-empty one as an edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Console.Wizard.BackupDatabase;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Console.Wizard.VMWareBackup;
using TorbeRo.Backup.Console.Wizard.HyperVBackup;
using TorbeRo.Wizard;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Client;
using TorbeRo.Backup.Engine.Utils;
using System.ComponentModel;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor;

internal class VMwareBackupWizard : PlanWizardBase
{
    private PlanNameStep m_planNameStep;
    /// <summary>
    /// Stays null when a subclass overrides CreateHostStep without creating it, so the summary and
    /// save code check it before use.
    /// </summary>
    private SelectHost m_selectHostStep;
    /// <summary>
    /// Protected so that subclasses can create their own machine step type in
    /// CreateVirtualMachineStep.
    /// </summary>
    protected SelectVirtualMachine VirtualMachineStep;
    private BackupOptionsStep m_encryptionStep;
    private Schedule m_scheduleStep;
    private ScheduleFullBackup m_forceFullStep;
    private PrePostActions m_prePostActions;
    private Summary m_summaryStep;
    /// <summary>
    /// The plan object that is edited in place and returned by GetPlan. It must be set before
    /// InitializeSteps runs.
    /// </summary>
    protected BackupVirtualMachinesPlan VmPlan;
    /// <summary>
    /// Passed to the plan-name step as its format string. Subclasses change it before calling
    /// InitializeSteps.
    /// </summary>
    protected string PlanNameTemplate = Resources.strBackupVMwarePlanName;

    /// <summary>
    /// For subclasses, which must set VmPlan themselves and then call InitializeSteps.
    /// </summary>
    protected VMwareBackupWizard() { }

    public VMwareBackupWizard(BackupVirtualMachinesESXiPlan newPlan)
    {
        this.VmPlan = newPlan;
        InitializeSteps();
    }

    #region Override Methods

    protected override BasePlan GetPlan()
    {
        return VmPlan;
    }

    protected virtual void ShowWelcomeStep()
    {
        m_wizard.Text = Resources.strCreateVMwareBackupPlan;
        m_welcomeStep.Title = Resources.strBackupVMwareWizardTitle;
        m_welcomeStep.Description = Resources.strBackupVMwareWizardDescription;
        m_welcomeStep.Picture = Resources.vmwareWizardWelcome;
        m_wizard.AddStep(m_welcomeStep);
    }

    /// <summary>
    /// When editing, VmPlan is cast to the ESXi plan type to restore the server, login and
    /// password, so this method only works for ESXi plans. Subclasses for other hypervisors
    /// override it.
    /// </summary>
    protected virtual void CreateHostStep()
    {
        m_selectHostStep = new SelectHost();
        m_selectHostStep.Plan = VmPlan;
        if (!String.IsNullOrEmpty(VmPlan.Name))
        {
            BackupVirtualMachinesESXiPlan plan = (BackupVirtualMachinesESXiPlan)VmPlan;
            m_selectHostStep.Server = plan.ConnectionHost;
            m_selectHostStep.Login = VmPlan.Login;
            m_selectHostStep.Password = VmPlan.Password;
        }
        m_selectHostStep.AfterSourceChanged += new EventHandler(m_selectHostStep_AfterSourceChanged);
        m_selectHostStep.BeforeMoveNext += new StepEventHandler(m_selectHostStep_BeforeMoveNext);
        m_wizard.AddStep(m_selectHostStep);
    }

    protected virtual void CreateVirtualMachineStep()
    {
        VirtualMachineStep = new SelectVirtualMachine();
        if (!String.IsNullOrEmpty(VmPlan.Name))
        {
            VirtualMachineStep.VMSelectionType = VmPlan.VMBackupType;
            VirtualMachineStep.Databases = VmPlan.VirtualMachines;
        }
        VirtualMachineStep.AfterSourceChanged += new EventHandler(m_selectVirtualMachine_AfterSourceChanged);
        VirtualMachineStep.BeforeMoveNext += new StepEventHandler(m_selectVirtualMachine_BeforeMoveNext);
        m_wizard.AddStep(VirtualMachineStep);
    }

    /// <summary>
    /// AddStep order is the page order: welcome, profile, plan name, host, machines, backup
    /// options, purge, schedule, forced full, pre/post actions, notification, summary and finish. A
    /// new plan gets its one-time schedule date set to the current time before the schedule step
    /// reads it.
    /// </summary>
    protected void InitializeSteps()
    {
        if (String.IsNullOrEmpty(VmPlan.Name))
        {
            VmPlan.Schedule.OnceDate = GetCurrentTime();
        }
        ShowWelcomeStep();
        AddProfileStep();
        m_planNameStep = new PlanNameStep();
        m_planNameStep.PlanNameFormatString = PlanNameTemplate;
        m_planNameStep.AllowAwsImportExport = false;
        m_planNameStep.SavePlanInCloud = VmPlan.SavePlanInCloud;
        if (!String.IsNullOrEmpty(VmPlan.Name))
        {
            m_planNameStep.PlanName = VmPlan.Name;
        }
        m_wizard.AddStep(m_planNameStep);
        CreateHostStep();
        CreateVirtualMachineStep();

        m_encryptionStep = new BackupOptionsStep();

        m_encryptionStep.SetCompression(VmPlan.UseCompression);
        m_encryptionStep.SetEncryptionEnabled(VmPlan.UseEncryption);
        // Algorithm, key size and password are loaded into the step only when the plan already has
        // encryption on.
        if (VmPlan.UseEncryption)
        {
            m_encryptionStep.SetEncryptionAlgorithm(VmPlan.EncryptionAlgorithm);
            m_encryptionStep.SetEncryptionKeySize(VmPlan.EncryptionKeySize);
            m_encryptionStep.SetEncryptionPassword(VmPlan.EncryptionPassword);
        }
        m_encryptionStep.SetRrsEnabled(VmPlan.UseRRS);
        m_encryptionStep.SetSseOptions(VmPlan.UseServerSideEncryption, VmPlan.SSEKMSKeyID);
        m_wizard.AddStep(m_encryptionStep);

        // The purge, notification, finish, welcome and profile steps are inherited fields. Here
        // the purge step hides its file-deletion and delayed-purge options and edits the plan's
        // own delete settings.
        m_purgeStep = new Purge();
        m_purgeStep.ShowDeleteFilesOption = false;
        m_purgeStep.ShowDelayPurge = false;

        m_purgeStep.DeleteSettings = VmPlan;
        m_wizard.AddStep(m_purgeStep);

        m_scheduleStep = new Schedule();
        m_scheduleStep.ScheduleObject = VmPlan.Schedule;
        m_scheduleStep.ForceMissed = VmPlan.ForceMissedSchedule;
        m_scheduleStep.InstantBackupVisible = false;

        m_wizard.AddStep(m_scheduleStep);

        m_forceFullStep = new ScheduleFullBackup();

        m_forceFullStep.Schedule = VmPlan.ForceFullSchedule;

        m_forceFullStep.UseDiffSizeCondition = VmPlan.ForceFullApplyDiffSizeCondition;
        m_forceFullStep.DiffSizeCondition = VmPlan.ForceFullDiffSizeCondition;

        m_wizard.AddStep(m_forceFullStep);

        m_prePostActions = new PrePostActions();
        m_prePostActions.Actions = VmPlan.Actions;
        m_wizard.AddStep(m_prePostActions);

        m_notificationStep = new Notification();
        // The step gets a clone of the global notification settings alongside the plan's own
        // notification object.
        m_notificationStep.NotificationSettings = (GlobalNotificationSettings)EngineSettings.Instance.NotificationSettings.Clone();
        m_notificationStep.NotificationObject = VmPlan.Notification;

        m_notificationStep.IsGenerateDetailedReportVisible = false;
        m_notificationStep.WindowsEventLogNotificationSettings = VmPlan.WindowsEventLogNotification;

        m_wizard.AddStep(m_notificationStep);

        m_summaryStep = new Summary();
        m_summaryStep.AfterSourceChanged += new EventHandler(m_summaryStep_AfterSourceChanged);
        m_summaryStep.BeforeMoveNext += new StepEventHandler(m_summaryStep_BeforeMoveNext);
        m_wizard.AddStep(m_summaryStep);

        m_finishStep.Title = Resources.strBackupFinishTitle;
        m_finishStep.Description = String.Empty;
        m_finishStep.CheckBoxText = Resources.strRunBackupNow;
        m_finishStep.BeforeMoveNext += new StepEventHandler(m_finishStep_BeforeMoveNext);

        m_wizard.AddStep(m_finishStep);
    }

    /// <summary>
    /// A null connection leaves the steps as they are. Otherwise the forced-full step is shown only
    /// if the connection supports advanced differential backups, and the options step is
    /// reconfigured for that connection.
    /// </summary>
    protected override void OnConnectionChanged(BaseConnection connection)
    {
        base.OnConnectionChanged(connection);

        if (connection != null)
        {
            m_forceFullStep.ShowStep = connection.IsSupportAdvancedDifferential;
            m_encryptionStep.Configure(connection, true, false, true, true, true);
        }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Reattaches VmPlan each time the host step raises AfterSourceChanged.
    /// </summary>
    private void m_selectHostStep_AfterSourceChanged(object sender, EventArgs e)
    {
        m_selectHostStep.Plan = VmPlan;
    }

    /// <summary>
    /// Checks standalone hosts only; vCenter is checked per machine in the next step. The host's
    /// socket count is stored, then combined with other plans by PlanManager and compared to the
    /// licensed maximum. Over the limit, an error is shown and the move is cancelled.
    /// </summary>
    private void m_selectHostStep_BeforeMoveNext(System.ComponentModel.CancelEventArgs e)
    {
        try
        {
            if (!m_selectHostStep.IsVCenter)
            {
                int hostSocketCount = m_selectHostStep.VMInstanceWrapper.GetHostSocketCount(m_selectHostStep.Server, null);

                // The count is stored before the limit check, so it is saved even when the move is
                // then cancelled.
                BaseDatabaseUtil.UpdateSocketCount(m_selectHostStep.Server, hostSocketCount);

                int licensedSockets = PlanManager.GetLicensedVmNumber(m_selectHostStep.Server, hostSocketCount, VmPlan);

                if (licensedSockets > LicenseManager2.GetMaxVmCount())
                {
                    ErrorReporter.ShowError(m_wizard, String.Format(Resources.VMware_LicenseLimit_Error, LicenseManager2.GetMaxVmCount(), licensedSockets));
                    e.Cancel = true;
                }
            }
        }
        catch (Exception ex)
        {
            // An exception is logged and shown, but e.Cancel stays false, so the wizard still
            // moves on.
            ErrorLogger.Error((object)Localization.StringTable.SelectHostError(), ex);
            ErrorReporter.ShowError(ex);
        }
    }

    private void m_selectVirtualMachine_AfterSourceChanged(object sender, System.EventArgs e)
    {
        // Hands the host step's open connection to the machine step, whose setter calls FillItems.
        // The machine step later disposes that connection.
        VirtualMachineStep.VMwareInstance = m_selectHostStep.VMInstanceWrapper;
    }

    /// <summary>
    /// Runs for vCenter only. It collects the distinct ESXi hosts used by other ESXi plans on the
    /// same server, plus those behind the current selection, then sums their sockets and checks the
    /// total against the license. For example, another plan on host h1 (2 sockets) and a selection
    /// on h1 and h2 (2 each) count 4 sockets, not 6, because the host set drops the repeat.
    /// </summary>
    private void m_selectVirtualMachine_BeforeMoveNext(System.ComponentModel.CancelEventArgs e)
    {
        try
        {
            if (m_selectHostStep.IsVCenter)
            {
                Action<VMBackupTypes, List<string>, HashSet<string>> filterHostAction = FilterHostAction;
                HashSet<string> vmHosts = new HashSet<string>();

                foreach (BasePlan plan in PlanManager.GetPlans())
                {
                    // Server names match by ordinal, case-sensitive comparison, and the plan
                    // object being edited is skipped by reference.
                    if (plan is BackupVirtualMachinesESXiPlan && plan != VmPlan && String.CompareOrdinal(((BackupVirtualMachinesESXiPlan)plan).ConnectionHost, m_selectHostStep.Server) == 0)
                    {
                        BackupVirtualMachinesESXiPlan hypervPlan = (BackupVirtualMachinesESXiPlan)plan;

                        ErrorLogger.Debug(Localization.StringTable.VmPlanOnSameHost(), plan.Name);
                        filterHostAction(hypervPlan.VMBackupType, hypervPlan.VirtualMachines, vmHosts);
                    }
                }

                ErrorLogger.Debug(Localization.StringTable.CurrentPlanHosts());

                filterHostAction(VirtualMachineStep.VMSelectionType, VirtualMachineStep.Databases, vmHosts);

                int hostDirectSocketCount = 0;
                foreach (string vmHostFullPath in vmHosts)
                {
                    ErrorLogger.Debug(Localization.StringTable.HostSocketCount(), vmHostFullPath, m_selectHostStep.HostSockets[vmHostFullPath]);

                    // checked turns an overflowing sum into an OverflowException, which the catch
                    // below logs and shows.
                    hostDirectSocketCount = checked(hostDirectSocketCount + m_selectHostStep.HostSockets[vmHostFullPath]);
                }
                ErrorLogger.Debug(Localization.StringTable.TotalSocketCount(), m_selectHostStep.Server, hostDirectSocketCount);
                int licensedSockets = PlanManager.GetLicensedVmNumber(m_selectHostStep.Server, hostDirectSocketCount, VmPlan);

                if (licensedSockets > LicenseManager2.GetMaxVmCount())
                {
                    ErrorReporter.ShowError(m_wizard, String.Format(Resources.VMware_LicenseLimit_Error, LicenseManager2.GetMaxVmCount(), licensedSockets));
                    e.Cancel = true;
                }
                else
                {
                    // Unlike in the host step, the socket count is stored only after the limit
                    // check passes.
                    BaseDatabaseUtil.UpdateSocketCount(m_selectHostStep.Server, hostDirectSocketCount);
                }
            }
        }
        catch (Exception ex)
        {
            // As in the host check, an exception here does not set e.Cancel.
            ErrorLogger.Error((object)Localization.StringTable.SelectVirtualMachineError(), ex);
            ErrorReporter.ShowError(m_wizard, ex.Message);
        }
    }

    /// <summary>
    /// Rebuilt each time the summary step raises AfterSourceChanged, so it reflects the current
    /// step values. Optional parts are added only when their step exists or is shown.
    /// </summary>
    private void m_summaryStep_AfterSourceChanged(object sender, EventArgs e)
    {
        StringBuilder summary = new StringBuilder();

        summary.AppendLine(m_planNameStep.SummaryText);
        summary.AppendLine();

        if (m_profileStep != null)
        {
            summary.AppendLine(m_profileStep.SummaryText);
        }

        if (m_selectHostStep != null)
        {
            summary.AppendLine(m_selectHostStep.SummaryText);
        }

        summary.AppendLine(VirtualMachineStep.SummaryText);
        summary.AppendLine(m_encryptionStep.SummaryText);

        // The blank line after the purge text is added only when that step is shown.
        if (m_purgeStep.ShowStep)
        {
            summary.AppendLine(m_purgeStep.SummaryText);
            summary.AppendLine();
        }

        summary.AppendLine(m_scheduleStep.SummaryText);
        summary.AppendLine(m_forceFullStep.SummaryText);

        if (m_prePostActions.ShowStep && !String.IsNullOrEmpty(m_prePostActions.SummaryText))
        {
            summary.Append(m_prePostActions.SummaryText);
        }
        summary.AppendLine(m_notificationStep.SummaryText);

        m_summaryStep.SummaryText = summary.ToString();
    }

    /// <summary>
    /// Saves the plan. It throws an exception when the product disallows plan editing; otherwise it
    /// copies each step's values into VmPlan and stores the plan with PutPlan. The host password is
    /// remembered only after the save succeeds.
    /// </summary>
    private void m_summaryStep_BeforeMoveNext(CancelEventArgs e)
    {
        if (!TorbeRo.Backup.Product.Resources.AllowBackupPlanEdit)
        {
            throw new Exception(String.Format(Resources.errorBackupIsNowAllowed, TorbeRo.Backup.Product.Resources.ProductPublisher, EngineSettings.SupportEmail));
        }
        // Links the plan to the ID of the currently chosen profile.
        VmPlan.ConnectionID = CurrentProfile.ID;
        VmPlan.Name = m_planNameStep.PlanName;
        VmPlan.SavePlanInCloud = m_planNameStep.SavePlanInCloud;

        // Only the VMware path has a host step, so only there is VmPlan cast to the ESXi plan
        // type.
        if (m_selectHostStep != null)
        {
            ((BackupVirtualMachinesESXiPlan)VmPlan).VCenter = m_selectHostStep.VCenter;
            ((BackupVirtualMachinesESXiPlan)VmPlan).HostFullPath = m_selectHostStep.HostFullPath;

            VmPlan.Host = m_selectHostStep.Host;
            VmPlan.Login = m_selectHostStep.Login;
            VmPlan.Password = m_selectHostStep.Password;
        }

        VmPlan.VMBackupType = VirtualMachineStep.VMSelectionType;
        VmPlan.VirtualMachines = VirtualMachineStep.Databases;

        // With the options step hidden, compression, encryption and RRS are switched off, while
        // the server-side encryption fields keep their old values.
        if (!m_encryptionStep.ShowStep)
        {
            VmPlan.UseCompression = false;
            VmPlan.UseEncryption = false;
            VmPlan.UseRRS = false;
        }
        else
        {
            // задаем нужно ли компрессия и настройки компрессии
            VmPlan.UseCompression = m_encryptionStep.IsCompressionEnabled();

            // задаем нужно ли шифрование и настройки шифровния
            VmPlan.UseEncryption = m_encryptionStep.IsEncryptionEnabled();
            if (VmPlan.UseEncryption)
            {
                VmPlan.EncryptionAlgorithm = m_encryptionStep.GetEncryptionAlgorithm();
                VmPlan.EncryptionKeySize = m_encryptionStep.GetEncryptionKeySize();
                VmPlan.EncryptionPassword = m_encryptionStep.GetEncryptionPassword();
            }

            VmPlan.UseRRS = m_encryptionStep.IsRrsEnabled();

            VmPlan.UseServerSideEncryption = m_encryptionStep.IsSseEnabled();
            VmPlan.SSEKMSKeyID = m_encryptionStep.GetSseKmsKeyId();
        }
        // The purge step writes its own settings into the plan.
        m_purgeStep.SaveDeleteSettings(VmPlan);

        VmPlan.Schedule = m_scheduleStep.ScheduleObject;
        VmPlan.ForceMissedSchedule = m_scheduleStep.ForceMissed;

        // When the forced-full step is hidden, only its schedule's Enabled flag is cleared; the
        // diff-size settings stay as they were.
        if (m_forceFullStep.ShowStep)
        {
            VmPlan.ForceFullSchedule = m_forceFullStep.Schedule;

            VmPlan.ForceFullApplyDiffSizeCondition = m_forceFullStep.UseDiffSizeCondition;
            VmPlan.ForceFullDiffSizeCondition = m_forceFullStep.DiffSizeCondition;
        }
        else
        {
            VmPlan.ForceFullSchedule.Enabled = false;
        }

        // Hidden pre/post action and notification steps leave the plan's existing values
        // untouched.
        if (m_prePostActions.ShowStep)
        {
            VmPlan.Actions = m_prePostActions.Actions;
        }

        if (m_notificationStep.ShowStep)
        {
            VmPlan.Notification = m_notificationStep.NotificationObject;
            VmPlan.WindowsEventLogNotification = m_notificationStep.WindowsEventLogNotificationSettings;
        }
        PlanManager.PutPlan(VmPlan);

        // Runs after PutPlan, so it is skipped if the save throws.
        if (m_selectHostStep != null)
        {
            m_selectHostStep.RememberPassword();
        }
    }

    #endregion

    #region Utils

    /// <summary>
    /// Adds to vmHosts the hosts behind one plan's selection. For the two "all" modes that is every
    /// host known to the host step; otherwise it is the host of each named machine. A machine with
    /// no known host is logged along with the whole machine-to-host map and adds nothing, so its
    /// sockets are not counted.
    /// </summary>
    private void FilterHostAction(VMBackupTypes backupType, List<string> machineNames, HashSet<string> vmHosts)
    {
        if (backupType == VMBackupTypes.BackupAllMachines || backupType == VMBackupTypes.BackupAllPowerdOnMachines)
        {
            foreach (string vmHostFullPath in m_selectHostStep.HostSockets.Keys.ToList())
            {
                vmHosts.Add(vmHostFullPath);
            }
        }
        else
        {
            foreach (string machineName in machineNames)
            {
                if (m_selectHostStep.MachineHosts.ContainsKey(machineName))
                {
                    vmHosts.Add(m_selectHostStep.MachineHosts[machineName]);
                    ErrorLogger.Debug(Localization.StringTable.MachineHostFound(), machineName, m_selectHostStep.MachineHosts[machineName]);
                }
                else
                {
                    ErrorLogger.Error(Localization.StringTable.MachineHostNotFound(), machineName);
                    foreach (KeyValuePair<string, string> pair in m_selectHostStep.MachineHosts)
                    {
                        ErrorLogger.Error(Localization.StringTable.MachineHostPair(), pair.Key, pair.Value);
                    }
                }
            }
        }
    }

    #endregion
}
