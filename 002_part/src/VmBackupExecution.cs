/*
 * Runs the shared part of a virtual machine backup task. It picks machines from an inventory
 * according to the plan's selection mode, checks the projected machine count against the license
 * limit, and derives the final status from the per-machine results and the not-found count. When
 * the task finishes, it turns the same results into a notification, sent either by SMTP or through
 * the notification service, and optionally into a Windows event log entry. The protected fields
 * hold the shared state, which this class only reads. The constructor marks the status as started,
 * and SelectVmToBackup is meant to be called repeatedly with one shared list of handled names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using TorbeRo.Backup.BackupService;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Engine.Properties;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.Backup.Engine.WebService;
using TorbeRo.Backup.VM;

abstract class VmBackupExecution : BackupTaskBase
{
    #region Data members
    /// <summary>
    /// One result per processed machine. Its success flags drive the license-restriction status,
    /// the copied and failed counters, and the machine list in notifications.
    /// </summary>
    protected readonly List<VmBackupResult> VmResults = new List<VmBackupResult>();
    /// <summary>
    /// Starts empty and is copied as it stands into both the notification data and the SMTP data.
    /// </summary>
    protected string VmWareVersion = string.Empty;
    protected BackupOptions VmHost;
    /// <summary>
    /// Machines that could not be found. Any value above zero yields an Error status unless the
    /// license-restriction branch returns first, and the count is added to the scanned total.
    /// </summary>
    protected int NotFoundCount;
    protected BackupExecutor VmContext;
    #endregion

    /// <summary>
    /// The returned text becomes the host name in both notification paths. The SMTP path calls it a
    /// second time.
    /// </summary>
    protected abstract string GetFinalized();

    #region Constructor
    protected VmBackupExecution(BackupVirtualMachinesPlan plan) : base(plan)
    {
        // Persists the Started status as soon as the task object is built, before any machine is
        // selected.
        GetStatus().Save(ExecutionStatus.Started);
    }
    #endregion

    #region Helper methods
    private BackupVirtualMachinesPlan GetActualPlan()
    {
        // A direct cast, so a plan of any other type throws InvalidCastException rather than
        // returning null.
        return (BackupVirtualMachinesPlan)Plan;
    }

    /// <summary>
    ///     Returns first non handled VM.
    /// </summary>
    protected VmInfo SelectVmToBackup(VmInventory virtualMachines, List<string> handledMachinesNames)
    {
        // Each call walks the inventory from the start with the canceller, so a caller gets every
        // eligible machine by calling again until null comes back.
        foreach (VmInfo targetVm in virtualMachines.GetVirtualMachines(Canceller))
        {
            // The three modes are checked in order and at most one applies. Any other VMBackupType
            // value leaves this false for every machine, so the method returns null.
            bool allowToProcessMachine = false;

            //Checking all virtual machines
            if (GetActualPlan().VMBackupType == VMBackupTypes.AllVms)
            {
                allowToProcessMachine = true;
            }
                //Checking only specified machines
            else if (GetActualPlan().VMBackupType == VMBackupTypes.Selected && GetActualPlan().VirtualMachines.Contains(targetVm.GetName()))
            {
                allowToProcessMachine = true;
            }
                //Cheking only powered on machines
            else if (GetActualPlan().VMBackupType == VMBackupTypes.AllPowerdOn
                     && targetVm.GetPowerState() == VMPowerStates.poweredOn)
            {
                allowToProcessMachine = true;
            }

            //Checking that machine was not processed before
            if (allowToProcessMachine && !handledMachinesNames.Contains(targetVm.GetName()))
            {
                handledMachinesNames.Add(targetVm.GetName());
                return targetVm;
            }
        }

        return null;
    }

    protected override bool CheckLicense()
    {
        // A projected count above the limit throws with both numbers in the message, so the base
        // check is skipped. Example: a limit of 5 and a count of 7 throws, while a count of 5
        // passes on to the base check.
        var projectedMachinesCount = LicenseLimits.GetVmCount();
        int licenseLimit = LicenseCheck.GetVmLimit();

        if (projectedMachinesCount > licenseLimit)
        {
            throw new Exception(string.Format(Resources.VMware_LicenseLimit_Error, licenseLimit, projectedMachinesCount));
        }

        return base.CheckLicense();
    }


    protected override ExecutionStatus ComputeExecutionStatus(bool sendNotification, out BaseError error)
    {
        //Checking that engine was not interrupted
        if (InterruptReason != EngineInterruptedReason.Schedule
            && InterruptReason != EngineInterruptedReason.Manual)
        {
            int expiredVMCount = VmResults.Count(x => !x.IsSuccess());
            if (expiredVMCount > 0)
            {
                if (sendNotification)
                {
                    // The failure count is logged only when the caller asks for notification; the
                    // status is the same either way.
                    Log2.Error(LogMessages.Messages.VMExecutor_ExpiredVM(), expiredVMCount);
                }

                error = null;
                return ExecutionStatus.LicenseRestriction;
            }
        }

        // Reached after an interruption or when no result failed. Not-found machines then outrank
        // whatever the base computation would return.
        if (NotFoundCount > 0)
        {
            error = new GeneralError(Resources.strErrorOneOrMoreVMwareNotFound);
            return ExecutionStatus.Error;
        }

        return base.ComputeExecutionStatus(sendNotification, out error);
    }

    /// <summary>
    /// Progress event handler; every event copies the progress into the status and saves it at
    /// once.
    /// </summary>
    protected void SaveProgress(Object sender, ProgressInfo e)
    {
        GetStatus().Progress = e.GetProgress();
        GetStatus().Save();
    }
    #endregion

    #region BackupExecutor realization
    /// <summary>
    ///     Performs backup action.
    /// </summary>
    protected override void OnFinished()
    {
        try
        {
            //Get first error message
            string errorMessage = GetStatus().Error == null ? string.Empty : GetStatus().Error.Message;

            //Counters
            int objectsFailed = 0;
            int objectsCopied = 0;
            List<VMWareVMBackupInfo> backuppedVMs = new List<VMWareVMBackupInfo>();

            //Initializing customer related properties.
            if (Session != null)
            {
                foreach (VmBackupResult vmResult in VmResults)
                {
                    VMWareVMBackupInfo machine = new VMWareVMBackupInfo();
                    machine.MachineName = vmResult.GetBackedUpVm().MachineName;
                    machine.Message = vmResult.GetExecutionLog();

                    machine.Result = vmResult.IsSuccess() ? ActionCommandResult.Success : ActionCommandResult.Fail;

                    machine.Size = vmResult.GetBackedUpVm().CompressedSize;

                    backuppedVMs.Add(machine);

                    if (vmResult.IsSuccess())
                    {
                        objectsCopied++;
                    }
                    else
                    {
                        objectsFailed++;
                    }
                }
            }

            BackupNotificationVMWare notifyData = new BackupNotificationVMWare();
            // Fills the fields common to all backup notifications before the VM-specific ones are
            // set.
            FillNotification(notifyData, errorMessage, true);

            notifyData.Machines = backuppedVMs.ToArray();
            notifyData.HostName = GetFinalized();
            notifyData.DatabasesCopied = objectsCopied;
            notifyData.DatabasesFailed = objectsFailed;
            // Scanned = not found + copied + failed. Example: 1 not found, 3 copied and 1 failed
            // give 5.
            notifyData.DatabasesScanned = NotFoundCount + objectsCopied + objectsFailed;
            notifyData.VMWareVersion = VmWareVersion;


            if (ShouldNotify())
            {
                // The SMTP path is taken only when the capability test passes and the settings
                // enable an SMTP server. Otherwise the prepared notifyData is handed to the
                // notification service.
                if (BackupCapabilities.SmtpTest() && EngineSettings.Instance.NotificationSettings.UseSMTPServer)
                {
                    NotificationSender smtpData = BuildNotification(errorMessage, true);
                    // Receives the same host name, version, counts and machine array as
                    // notifyData.
                    smtpData.SetNotificationData(GetFinalized(),
                        VmWareVersion,
                        NotFoundCount + objectsCopied + objectsFailed,
                        objectsCopied,
                        objectsFailed,
                        backuppedVMs.ToArray());
                }
                else
                {
                    Notifications.BackupVMWareNotification(notifyData);
                }
            }

            // Send windows event notification
            try
            {
                // The event log part has its own try, so its failures are logged under a separate
                // message and never reach the outer catch.
                if (Plan.WindowsEventLogNotification != null && Plan.WindowsEventLogNotification.SendNotification)
                {
                    Log2.Info(LogMessages.Messages.VM_Windows_Event_Sending_Information());
                    // An entry is written on every run when OnlyOnFailure is off, and only for a
                    // Failed backup status when it is on.
                    if ((Plan.WindowsEventLogNotification.OnlyOnFailure && GetBackupStatus() == BackupStatuses.Failed)
                        || !Plan.WindowsEventLogNotification.OnlyOnFailure)
                    {
                        // Make body
                        StringBuilder eventLogBody = new StringBuilder();
                        // The body is header/value lines in groups separated by blank lines:
                        // product and plan details, timing and subscriber, counters, then result.
                        eventLogBody.Append(LogMessages.Messages.VM_Windows_Event_Body_ProductVersionHeader());
                        eventLogBody.Append(EngineSettings.ProductName);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.VM_Windows_Event_Body_EngineVersionHeader());
                        eventLogBody.Append(Assembly.GetExecutingAssembly().GetName().Version);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.VM_Windows_Event_Body_PlanHeader());
                        eventLogBody.Append(Plan.Name);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.VM_Windows_Event_Body_BackupFolderHeader());
                        eventLogBody.Append(Plan.GetActualConnection().BackupPath);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.VM_Windows_Event_Body_BucketNameHeader());
                        eventLogBody.Append(Plan.GetActualConnection().Bucket);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.VM_Windows_Event_Body_ExecutionTimeHeader());
                        eventLogBody.Append(DurationFormatter.Format(GetStatus().ElapsedTime));
                        eventLogBody.Append(Environment.NewLine);
                        // Subscriber user name and email lines appear only when set, so an
                        // unconfigured field adds no empty header.
                        if (!String.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.UserName))
                        {
                            eventLogBody.Append(LogMessages.Messages.VM_Windows_Event_Body_SubscribedUserHeader());
                            eventLogBody.Append(EngineSettings.Instance.NotificationSettings.UserName);
                            eventLogBody.Append(Environment.NewLine);
                        }
                        if (!String.IsNullOrEmpty(EngineSettings.Instance.NotificationSettings.Email))
                        {
                            eventLogBody.Append(LogMessages.Messages.VM_Windows_Event_Body_SubscribeEmailAddressHeader());
                            eventLogBody.Append(EngineSettings.Instance.NotificationSettings.Email);
                            eventLogBody.Append(Environment.NewLine);
                        }
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.Backup_VM_Body_VMCopied());
                        // The copied and failed figures are the same counters sent in the
                        // notifications. File counts and sizes come from the task status.
                        eventLogBody.Append(objectsCopied);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.Backup_VM_Body_VMCopiedFiles());
                        eventLogBody.Append(GetStatus().TotalUploadedFileCount);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.Backup_VM_Body_VMFailed());
                        eventLogBody.Append(objectsFailed);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.Backup_VM_Body_VMDeleted());
                        eventLogBody.Append(GetStatus().TotalDeletedFileCount);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.VM_Windows_Event_Body_TransferedDataHeader());
                        eventLogBody.Append(GetStatus().TotalUploadedFileSize);
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(LogMessages.Messages.VM_Windows_Event_Body_TaskResultHeader());
                        eventLogBody.Append(GetBackupStatus());
                        eventLogBody.Append(Environment.NewLine);
                        eventLogBody.Append(Environment.NewLine);

                        // Make actions log message
                        if (Plan.Actions != null)
                        {
                            // Only commands that are enabled and were actually executed are
                            // reported. The extra blank line is added only if at least one was
                            // written.
                            bool actionExists = false;

                            if (Plan.Actions.Pre != null && Plan.Actions.Pre.Enabled && Plan.Actions.Pre.Executed)
                            {
                                eventLogBody.AppendFormat(LogMessages.Messages.VM_Windows_Event_Body_RunActionsPreCommandHeader(), Plan.Actions.Pre.CommandLine);
                                eventLogBody.Append(Environment.NewLine);
                                eventLogBody.AppendFormat(LogMessages.Messages.VM_Windows_Event_Body_RunActionsCommandResultHeader(), (Plan.Actions.Pre.Failed ? LogMessages.Messages.VM_Windows_Event_Body_CommandResultFailed() : LogMessages.Messages.VM_Windows_Event_Body_CommandResultSuccess()));
                                eventLogBody.Append(Environment.NewLine);
                                actionExists = true;
                            }

                            if (Plan.Actions.Post != null && Plan.Actions.Post.Enabled && Plan.Actions.Post.Executed)
                            {
                                eventLogBody.AppendFormat(LogMessages.Messages.VM_Windows_Event_Body_RunActionsPostCommandHeader(), Plan.Actions.Post.CommandLine);
                                eventLogBody.Append(Environment.NewLine);
                                eventLogBody.AppendFormat(LogMessages.Messages.VM_Windows_Event_Body_RunActionsPostCommandResultHeader(), (Plan.Actions.Post.Failed ? LogMessages.Messages.VM_Windows_Event_Body_CommandResultFailed() : LogMessages.Messages.VM_Windows_Event_Body_CommandResultSuccess()));
                                eventLogBody.Append(Environment.NewLine);
                                actionExists = true;
                            }

                            if (actionExists)
                            {
                                eventLogBody.Append(Environment.NewLine);
                            }
                        }

                        // Write entry
                        Log2.Info(LogMessages.Messages.VM_Windows_Event_WriteEntry_Information());
                        try
                        {
                            // Uses the product name as the event source and maps the backup status
                            // to the entry type.
                            System.Diagnostics.EventLog.WriteEntry(EngineSettings.ProductName,
                                eventLogBody.ToString(),
                                GetEventLogType(GetBackupStatus()));
                        }
                        catch (Exception ex)
                        {
                            // These three exception types only log the failure and let OnFinished
                            // continue. Any other exception is rethrown to the event-notification
                            // catch below.
                            if (ex is ArgumentException || ex is InvalidOperationException || ex is System.ComponentModel.Win32Exception)
                            {
                                Log2.Info(LogMessages.Messages.VM_Windows_Event_WriteEntry_Fail(), ex);
                            }
                            else
                            {
                                throw;
                            }
                        }
                        Log2.Info(LogMessages.Messages.VM_Windows_Event_WriteEntry_Success());
                    }
                }
            }
            catch (Exception exception)
            {
                Log2.Error(LogMessages.Messages.Send_Windows_Event_Notification_Exceptions(), exception);
            }
        }
        catch (Exception ex)
        {
            // Catches anything from building or sending the notifications, so OnFinished logs the
            // problem instead of throwing.
            Log2.Error(LogMessages.Messages.SmtpVmWare_GetSmtpData(), ex);
        }
    }
    #endregion
}
