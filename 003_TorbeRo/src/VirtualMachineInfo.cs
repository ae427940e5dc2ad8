using System.Collections.Generic;

/// <summary>
/// A backed-up virtual machine: its disk files (the latest version of each).
/// </summary>
public class VirtualMachineInfo : BackupContext2
{
    private readonly CatalogItem host;

    public VirtualMachineInfo(CatalogItem host, string folder) : base(host.Context, folder)
    {
        this.host = host;
    }

    public string GetDisplayName() { return Name; }
    public CatalogItem GetHost() { return host; }
    public BackupContext GetContext() { return Context; }

    public void ClearCache()
    {
        Context.Refresh();
    }

    public IEnumerable<VirtualDisk2> GetDisks()
    {
        List<VirtualDisk2> disks = new List<VirtualDisk2>();
        // Each disk must have at least one version, since the first one listed is taken.
        foreach (KeyValuePair<string, List<FileVersion>> disk in Context.GetChildren(Folder))
        {
            disks.Add(new VirtualDisk2(disk.Key, disk.Value[0]));
        }
        return disks;
    }
}
