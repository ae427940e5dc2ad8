using System.Collections.Generic;
using System.Linq;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.BackupBrowser.VM;

/// <summary>
/// The virtual machine backups of an account: "$VM$/host/machine/disk file/version" (VMHistoryPathHelper).
/// </summary>
public class VMwareHostProvider : BackupContext2
{
    private List<CatalogItem> hosts;

    protected VMwareHostProvider(BackupContext context, string folder) : base(context, folder)
    {
    }

    public static VMwareHostProvider Create(BaseConnection connection, object settings)
    {
        return new VMwareHostProvider(new BackupBrowser(connection, settings, false), VMHistoryPathHelper.GetRootFolderName());
    }

    public IEnumerable<CatalogItem> GetHosts()
    {
        return hosts ?? (hosts = GetChildren(f => new CatalogItem(Context, f)));
    }

    public void ResetCache()
    {
        Context.Refresh();
        hosts = null;
    }

    /// <summary>
    /// The restore wizard's name: the machines backed up in the catalog.
    /// </summary>
    public IEnumerable<VirtualMachineInfo> GetVersionInfos() { return GetHosts().SelectMany(h => h.GetVirtualMachines()); }
}
