using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Base.Encryption;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The storage options of one transfer, taken from a plan or set for a report upload.
    /// </summary>
    public class BackupOptions : IBackupFileSettings, IFullSchedule
    {
        public int EncryptionKeySize { get; set; }
        public EncryptionAlgorithm EncryptionAlgorithm { get; set; }
        public string EncryptionPassword { get; set; }
        public bool UseCompression { get; set; }
        public bool UseEncryption { get; set; }
        public bool UseRRS { get; set; }
        public bool UseServerSideEncryption { get; set; }
        public string SSEKMSKeyID { get; set; }
        public bool ForceFullApplyDiffSizeCondition { get; set; }
        public int ForceFullDiffSizeCondition { get; set; }
        public TorbeRo.Base.Schedule.ScheduleSettings ForceFullSchedule { get; set; }
        public bool IsSimple { get; set; }

        // The options of the SQL Server, PostgreSQL and Exchange runs.
        public bool BackupEmptyFolders { get; set; }
        public TorbeRo.Backup.Engine.Plan.FilesFilter BackupFilter { get; set; } = new TorbeRo.Backup.Engine.Plan.FilesFilter();
        public bool UseVSSFullMode { get; set; }
        public bool AlwaysUseVSS { get; set; }
        public bool UseVSSForDifferentialUpload { get; set; }
        public bool UseDifferentialUpload { get; set; }
        public bool RuntimeForceFullBackup { get; set; }
    }
}
