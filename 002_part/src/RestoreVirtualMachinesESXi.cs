using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorbeRo.Backup.Engine.BackupBrowser.VM;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.VM;

/// <summary>
/// The restore of backed-up machines to a VMware ESXi/vCenter server: each machine's files at the point in time are
/// fetched into a temporary folder, which is then restored to the plan's host as a machine.
/// </summary>
class RestoreVirtualMachinesESXi : RestoreEngineBase
{
    public RestoreVirtualMachinesESXi(RestoreVirtualMachinesESXiPlan plan) : base(plan)
    {
    }

    protected override void Execute()
    {
        RestoreVirtualMachinesESXiPlan plan = (RestoreVirtualMachinesESXiPlan)Plan;
        PrepareSync(false);
        VmInventory inventory = new VmInventory(plan.ConnectionHost, plan.User, plan.Password);
        VMEspBackupManager manager = VMEspBackupManager.Create(Scanner.Catalog, Scanner.PlanHistory);
        string temporary = Path.Combine(Path.GetTempPath(), "vm-" + Guid.NewGuid());
        try
        {
            foreach (RestoredVirtualMachine machine in plan.VirtualMachines)
            {
                // The backup is matched by root folder + "/" + host name, ignoring case; the
                // machine inside it is matched by exact RelativePath.
                VMEspBackup backup = manager.Backups.FirstOrDefault(b => string.Equals(b.HistoryPath, VMHistoryPathHelper.GetRootFolderName() + "/" + machine.HostName, StringComparison.OrdinalIgnoreCase));
                VMEspMachine stored = backup == null ? null : backup.Machines.FirstOrDefault(m => m.RelativePath == machine.VMName);
                VMFileSet files = stored == null ? null : stored.GetFilesByDate(plan.PointInTime);
                // A machine without a version at the point in time throws before any machine is
                // restored, which ends the run for all of them.
                if (files == null)
                {
                    throw new Exception(BaseConnection.ErrorMessages.strErrorNoMatchingBackupVersionsFound);
                }
                foreach (VMFile file in files.Files)
                {
                    string machineFolder;
                    string folder = VMHistoryPathHelper.GetRestoreFilePathFromHistoryPath(file.HistoryPath, out machineFolder);
                    // Files are staged under temporary/machineFolder. The restore below reads
                    // Path.Combine(temporary, VMName), so both must name the same folder.
                    GetSession().Add(Scanner.GetPlanHistory(file.HistoryPath).GetVersionByDate(file.DateModifiedUTC), Path.Combine(temporary, machineFolder), folder);
                }
            }
            GetSession().Prepare();
            // Machines are restored to the host only when every download worked and the run is not
            // interrupted; otherwise nothing is restored and the staged files are removed.
            if (session.GetFailedEntries().Length == 0 && session.GetWriteFailureCount() == 0 && !IsInterrupted())
            {
                foreach (RestoredVirtualMachine machine in plan.VirtualMachines)
                {
                    // An empty VMwareHost falls back to ConnectionHost, and an empty NewVMName
                    // keeps the original name.
                    inventory.Restore(Path.Combine(temporary, machine.VMName), string.IsNullOrEmpty(plan.VMwareHost) ? plan.ConnectionHost : plan.VMwareHost,
                        string.IsNullOrEmpty(machine.NewVMName) ? machine.VMName : machine.NewVMName, plan.Datastore, plan.Overwrite, plan.RequirePowerOn());
                }
            }
        }
        finally
        {
            if (Directory.Exists(temporary))
            {
                Directory.Delete(temporary, true);
            }
        }
    }
}
