namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// The notification of a VM backup run: the host, its version and the machines (counted as databases).
    /// </summary>
    public class BackupNotificationVMWare : BackupNotificationBase
    {
        public VMWareVMBackupInfo[] Machines { get; set; }
        public string HostName { get; set; }
        public int DatabasesCopied { get; set; }
        public int DatabasesFailed { get; set; }
        public int DatabasesScanned { get; set; }
        public string VMWareVersion { get; set; }
    }
}
