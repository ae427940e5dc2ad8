namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// One machine of a VM backup notification.
    /// </summary>
    public class VMWareVMBackupInfo
    {
        public string MachineName { get; set; }
        public string Message { get; set; }
        public ActionCommandResult Result { get; set; }
        public long Size { get; set; }
    }
}
