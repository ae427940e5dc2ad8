using System;

namespace TorbeRo.Backup.Engine.BackupBrowser.VM
{
    /// <summary>
    /// A stored file of a machine's backup, at the time of that backup.
    /// </summary>
    public class VMFile
    {
        public string HistoryPath { get; set; }
        public DateTime DateModifiedUTC { get; set; }
    }
}
