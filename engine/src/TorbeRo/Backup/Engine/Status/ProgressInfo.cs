using System;

namespace TorbeRo.Backup.Engine.Status
{
    public class ProgressInfo : EventArgs
    {
        public int Progress { get; set; }

        /// <summary>
        /// Method form of Progress; both read the same value.
        /// </summary>
        public int GetProgress() { return Progress; }
    }
}
