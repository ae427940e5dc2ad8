namespace TorbeRo.Backup.Engine.BackupBrowser.VM
{
    /// <summary>
    /// The parts of a path in a VM backup: the server, the machine and the file within the machine's backup.
    /// </summary>
    public class VMPathInfo
    {
        public string Server { get; set; }
        public string MachineName { get; set; }
        public string FilePath { get; set; }
    }
}
