using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Progress of a backup job: the file just backed up.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        private readonly FileEntry entry;

        public ProgressEventArgs(FileEntry entry)
        {
            this.entry = entry;
        }

        public FileEntry GetEntry()
        {
            return entry;
        }

        // The snapshot service's progress: a text that tells what it does.

        private readonly string message;

        public ProgressEventArgs(string message)
        {
            this.message = message;
        }

        public string GetMessage() { return message; }

        public string GetDescription() { return message; }
    }
}
