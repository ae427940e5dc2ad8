using System.Collections.Generic;

/// <summary>
/// A host in the account's VM backups; its sub-folders are its machines.
/// </summary>
public class CatalogItem : BackupContext2
{
    private List<VirtualMachineInfo> machines;

    public CatalogItem(BackupContext context, string folder) : base(context, folder)
    {
    }

    public string GetTitle() { return Name; }
    public BackupContext GetContext() { return Context; }

    public void ClearCache()
    {
        Context.Refresh();
        machines = null;
    }

    public IEnumerable<VirtualMachineInfo> GetVirtualMachines()
    {
        return machines ?? (machines = GetChildren(f => new VirtualMachineInfo(this, f)));
    }

    public IEnumerable<VirtualMachineInfo> Vms() { return GetVirtualMachines(); }
}
