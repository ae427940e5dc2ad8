using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.BackupBrowser.VM
{
    /// <summary>
    /// The VM backups of one server in an account: its folder in the history and its machines.
    /// </summary>
    public class VMEspBackup
    {
        public string HistoryPath { get; set; }
        public List<VMEspMachine> Machines { get; } = new List<VMEspMachine>();
    }
}
