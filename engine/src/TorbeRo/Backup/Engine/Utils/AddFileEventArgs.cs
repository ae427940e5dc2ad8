using System;

namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// An operation added to the upload queue.
    /// </summary>
    public class AddFileEventArgs : EventArgs
    {
        private readonly BackupEntry file;

        public AddFileEventArgs(BackupEntry file)
        {
            this.file = file;
        }

        public BackupEntry GetFile() { return file; }
    }
}
