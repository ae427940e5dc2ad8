using System.Collections.Generic;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Engine.BackupBrowser.VM
{
    /// <summary>
    /// The VM backups an account holds, read from its history: servers, their machines and the machines' files.
    /// </summary>
    public class VMEspBackupManager
    {
        public List<VMEspBackup> Backups { get; } = new List<VMEspBackup>();

        /// <summary>
        /// Groups the history files into backups by parsed backup path, then into machines by name,
        /// in order of first appearance.
        /// </summary>
        public static VMEspBackupManager Create(BaseConnection catalog, UsageSnapshot history)
        {
            VMEspBackupManager manager = new VMEspBackupManager();
            foreach (TorbeRo.Backup.Engine.PlanHistory.File file in history.GetFiles())
            {
                string machineName;
                VMPathInfo info;
                string backupPath = VMHistoryPathHelper.ParseHistoryPath(file.Path, out machineName, out info);
                // Files whose path does not parse, or parses to an empty file part, are left out
                // of every backup.
                if (backupPath == null || info.FilePath.Length == 0)
                {
                    continue;
                }
                // String == is ordinal and case-sensitive, so paths differing only in case make
                // separate backups.
                VMEspBackup backup = manager.Backups.Find(b => b.HistoryPath == backupPath);
                if (backup == null)
                {
                    manager.Backups.Add(backup = new VMEspBackup { HistoryPath = backupPath });
                }
                VMEspMachine machine = backup.Machines.Find(m => m.RelativePath == machineName);
                if (machine == null)
                {
                    backup.Machines.Add(machine = new VMEspMachine { RelativePath = machineName });
                }
                machine.Files.Add(file);
            }
            return manager;
        }
    }
}
