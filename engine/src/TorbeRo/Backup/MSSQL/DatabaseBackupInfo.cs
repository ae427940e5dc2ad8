using System.IO;
using TorbeRo.Backup.Engine.WebService;

namespace TorbeRo.Backup.MSSQL
{
    /// <summary>
    /// One backup file of a run, as the notification reports it.
    /// </summary>
    public class DatabaseBackupInfo
    {
        public SQLDatabaseBackupInfo ReportFile { get; } = new SQLDatabaseBackupInfo();

        /// <summary>
        /// Only the file name is reported; the folder part of the path is dropped.
        /// </summary>
        public void SetFullFileName(string path) { ReportFile.FileName = Path.GetFileName(path); }

        public void SetDatabaseName(string name) { ReportFile.DatabaseName = name; }

        public void SetLength(long length) { ReportFile.Size = length; }

        /// <summary>
        /// Success is true only for Completed; every other kind reports a failure.
        /// </summary>
        public void SetKind(EngineEventKind kind) { ReportFile.Success = kind == EngineEventKind.Completed; }

        public void SetCopyError(string error) { ReportFile.Message = error; }
    }
}
