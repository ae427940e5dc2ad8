using System;

namespace TorbeRo.Backup.MSSQL.Exceptions
{
    /// <summary>
    /// A backup file the history waits to upload is gone from the local folder.
    /// </summary>
    public class MissedBackupException : Exception
    {
        public MissedBackupException(string message) : base(message)
        {
        }
    }
}
