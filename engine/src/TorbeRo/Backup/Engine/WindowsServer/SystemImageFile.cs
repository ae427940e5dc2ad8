using System;

namespace TorbeRo.Backup.Engine.WindowsServer
{
    /// <summary>
    /// A stored file of a system image, at the time of that image.
    /// </summary>
    public class SystemImageFile
    {
        public string HistoryPath { get; set; }
        public DateTime DateModifiedUTC { get; set; }
    }
}
