using System;
using System.IO;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.MSSQL
{
    /// <summary>
    /// The upload of a database's backup file (written in the local folder) to "$MSSQL$/instance/database/file name";
    /// the history row (Id) is marked Uploaded and the local file deleted when it is stored.
    /// </summary>
    public class DatabaseBackupEntry : ExchangeOperation
    {
        public const string RootFolder = "$MSSQL$";

        private readonly int id;
        private readonly BaseConnection connection;

        /// <summary>
        /// The history path is built from the file name BackupFileNamer gives for this database,
        /// type and time. For example, instance "SQL1" and database "Sales" give
        /// "$MSSQL$/SQL1/Sales/" followed by that name.
        /// </summary>
        public DatabaseBackupEntry(string instance, string database, DateTime baseTime, BackupType type, DateTime time, long length, int id,
            string path, BaseConnection connection, BackupOptions options)
            : base(new UsageSnapshot(connection), options, GetHistoryPath(instance, database, BackupFileNamer.GetFileName(database, type, time)), time)
        {
            this.id = id;
            this.connection = connection;
            DatabaseName = database;
            FilePath = path;
            // FilePath and SourcePath start as the same local file. FilePath is the one deleted
            // after the upload.
            SourcePath = path;
            Length = length;
        }

        public static string GetHistoryPath(string instance, string database, string fileName)
        {
            return RootFolder + "/" + instance + "/" + database + "/" + fileName;
        }

        public bool IsSimple { get; set; }
        public string CloudFile { get; set; }
        public string CloudFileId { get; set; }
        public string FilePath { get; private set; }
        public string DatabaseName { get; private set; }

        public string CopyError
        {
            // Null when the transfer raised no error.
            get { return Error == null ? null : Error.Message; }
        }

        public override void Run()
        {
            base.Run();
            // Only a completed upload marks the row Uploaded and deletes the local file. On any
            // other outcome the file stays in the local folder. The status is written before the
            // delete, so a failed delete still leaves the row marked Uploaded.
            if (Kind == EngineEventKind.Completed)
            {
                new UsageSnapshot(connection).UpdateStatus(id, MSSQLBackupFileStatus.Uploaded, HistoryPath, CloudFile, CloudFileId, TransferredSize);
                System.IO.File.Delete(FilePath);
            }
        }
    }
}
