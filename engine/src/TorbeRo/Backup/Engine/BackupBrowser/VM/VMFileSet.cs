using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.BackupBrowser.VM
{
    /// <summary>
    /// The files of one backup of a machine.
    /// </summary>
    public class VMFileSet
    {
        public List<VMFile> Files { get; } = new List<VMFile>();
    }
}
