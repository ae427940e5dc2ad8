using System;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Engine
{
    public class FileDeletedArgs : EventArgs
    {
        private readonly FileToDelete file;

        /// <summary>
        /// GetFile returns the FileToDelete given here, null included.
        /// </summary>
        public FileDeletedArgs(FileToDelete file) { this.file = file; }

        public FileToDelete GetFile() { return file; }
    }
}
