using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.BackupBrowser.VM;

/// <summary>
/// The Hyper-V backups of an account, stored as the VMware ones (under "$VM$"): the servers whose disks are Hyper-V disks.
/// </summary>
public class HyperVCatalog : VMwareHostProvider
{
    private HyperVCatalog(BackupContext context) : base(context, VMHistoryPathHelper.GetRootFolderName())
    {
    }

    public static new HyperVCatalog Create(BaseConnection connection, object settings)
    {
        return new HyperVCatalog(new BackupBrowser(connection, settings, false));
    }
}
