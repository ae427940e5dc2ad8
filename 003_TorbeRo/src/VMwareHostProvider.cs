using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.BackupBrowser.VM;

/// <summary>
/// The VMware backups of an account: "$VM$/host/machine/disk file/version" (VMHistoryPathHelper); the Hyper-V ones
/// (HyperVCatalog) sit beside them.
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

    /// <summary>
    /// The VMware backups of the account with the ID user (BackupBrowser.GetUserName), under the prefix password.
    /// </summary>
    public static VMwareHostProvider Instance(string user, string password)
    {
        return Create(TorbeRo.Backup.Engine.EngineSettings.Instance.GetAccountByID(new System.Guid(user)), password);
    }

    public IEnumerable<CatalogItem> HostList() { return GetHosts(); }

    public IEnumerable<CatalogItem> GetHosts()
    {
        return hosts ?? (hosts = GetChildren(f => new CatalogItem(Context, f)).FindAll(h => IsHyperVHost(Context, h.Folder) == this is HyperVCatalog));
    }

    /// <summary>
    /// Whether a server's backed-up machines are Hyper-V ones: their disks are Hyper-V disks (.vhd, .vhdx).
    /// </summary>
    public static bool IsHyperVHost(BackupContext context, string folder)
    {
        return context.GetVersions(folder).Exists(v => Regex.IsMatch(v.HistoryPath, @"\.(a?vhdx?)$", RegexOptions.IgnoreCase));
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
