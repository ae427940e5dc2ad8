using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.BackupBrowser.VM;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.VM;

/// <summary>
/// The backup of a VM host's machines (VMware ESXi/vCenter, Hyper-V): each machine the plan takes is copied (its
/// settings and disks, as from a snapshot) into a temporary folder, and its files are stored under
/// "$VM$/&lt;server&gt;/&lt;machine&gt;/", all with the backup's time. Selected machines the host does not have are counted
/// as not found.
/// </summary>
abstract class VmHostBackupTask : VmBackupExecution
{
    private readonly BackupVirtualMachinesPlan vmPlan;

    protected VmHostBackupTask(BackupVirtualMachinesPlan plan) : base(plan)
    {
        vmPlan = plan;
    }

    protected override void Execute()
    {
        PrepareSync(true);
        VmInventory inventory = new VmInventory(GetFinalized(), vmPlan.Login, vmPlan.Password);
        VmWareVersion = inventory.Version;
        Session = new BackupFileQueue(Plan.ID, Usage, GetStatus());
        Session.SetCanceller(Canceller);
        VmHost = CreateBackupOptions();
        VmHost.UseDifferentialUpload = Connection.IsSupportAdvancedDifferential;
        Executor = VmContext = CreateExecutor(VmHost, GetStatus());
        List<string> handled = new List<string>();
        string temporary = Path.Combine(Path.GetTempPath(), "vm-" + Guid.NewGuid());
        try
        {
            VmInfo machine;
            while (!IsInterrupted() && (machine = SelectVmToBackup(inventory, handled)) != null)
            {
                string folder = Path.Combine(temporary, machine.GetName());
                VmBackupResult result = machine.BackUp(folder);
                VmResults.Add(result);
                Log2.Info(result.GetExecutionLog());
                if (!result.IsSuccess())
                {
                    continue;
                }
                DateTime time = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, DateTimeKind.Utc);
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    File.SetLastWriteTimeUtc(file, time);
                    string historyPath = string.Join("/", VMHistoryPathHelper.GetRootFolderName(), inventory.Server, machine.GetName(), file.Substring(folder.Length + 1).Replace('\\', '/'));
                    VmContext.AddFile(folder, file, historyPath, true);
                }
            }
            if (vmPlan.VMBackupType == VMBackupTypes.Selected)
            {
                NotFoundCount = vmPlan.VirtualMachines.Count(name => !handled.Contains(name));
            }
            Session.Wait();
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
