using System;

namespace TorbeRo.Backup.Engine.BackupEngine.Exchange
{
    /// <summary>
    /// This computer, the Exchange server whose databases a plan backs up (the VM hosts' HostInfo is another class).
    /// </summary>
    public static class HostInfo
    {
        public static string GetHostName() { return Environment.MachineName; }
    }
}
