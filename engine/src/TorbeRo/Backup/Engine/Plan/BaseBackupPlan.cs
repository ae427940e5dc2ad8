using TorbeRo.Base.Encryption;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A plan that backs something up into storage.
    /// </summary>
    public class BaseBackupPlan : BasePlan, IBackupPlan, IFullSchedule
    {
        public bool UseCompression { get; set; }
        public EncryptionAlgorithm EncryptionAlgorithm { get; set; }
        public bool UseRRS { get; set; }

        // The plan runner's members.
        public int EncryptionKeySize { get; set; } = 256;
        public string EncryptionPassword { get; set; }
        public bool UseServerSideEncryption { get; set; }
        public string SSEKMSKeyID { get; set; }

        /// <summary>
        /// Set for one run by the runner's full-backup switch.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool RuntimeForceFullBackup { get; set; }

        // The retention of SQL Server, Exchange and PostgreSQL plans (IExchangeSettings).
        public int RetentionNumberOfVersions { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public System.TimeSpan RetentionTime { get; set; }

        [System.Xml.Serialization.XmlElement("RetentionTime")]
        public long RetentionTimeTicks
        {
            get { return RetentionTime.Ticks; }
            set { RetentionTime = new System.TimeSpan(value); }
        }

        // The plan wizards' members.
        public TorbeRo.Base.Schedule.ScheduleSettings ForceFullSchedule { get; set; } = new TorbeRo.Base.Schedule.ScheduleSettings();
        public bool ForceFullApplyDiffSizeCondition { get; set; }
        public int ForceFullDiffSizeCondition { get; set; }
        public bool UseDifferentialUpload { get; set; }
        public bool RetentionUseDefaultSettings { get; set; } = true;
        public bool RetentionDeleteLastVersion { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public System.TimeSpan RetentionDelay { get; set; }
        [System.Xml.Serialization.XmlElement("RetentionDelay")]
        public long RetentionDelayTicks { get { return RetentionDelay.Ticks; } set { RetentionDelay = new System.TimeSpan(value); } }
    }
}
