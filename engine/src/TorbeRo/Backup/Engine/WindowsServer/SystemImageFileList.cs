using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.WindowsServer
{
    /// <summary>
    /// The files of one system image to restore, and the folder of its operating system volume when only that is
    /// restored (else null).
    /// </summary>
    public class SystemImageFileList
    {
        public List<SystemImageFile> Files { get; } = new List<SystemImageFile>();
        public string DriverRootFolder { get; set; }
    }
}
