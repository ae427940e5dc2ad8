using System;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// One version a restore plan brings back: the file's local path and its modification time.
    /// </summary>
    public class RestoreVersion
    {
        public string Path { get; set; }
        public DateTime ModifyDate { get; set; }
    }
}
