using System;
using System.IO;
using System.Xml.Serialization;

namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// A storage account. Kept in the engine settings file; each subclass is listed here so the
    /// file can hold it.
    /// </summary>
    [XmlInclude(typeof(ArubaCloudConnection))]
    [XmlInclude(typeof(AzureConnection))]
    [XmlInclude(typeof(ClodoConnection))]
    [XmlInclude(typeof(CloudWattConnection))]
    [XmlInclude(typeof(CloudianConnection))]
    [XmlInclude(typeof(ConnectriaConnection))]
    [XmlInclude(typeof(ConstantConnection))]
    [XmlInclude(typeof(DDNConnection))]
    [XmlInclude(typeof(DedupConnection))]
    [XmlInclude(typeof(DreamObjectsConnection))]
    [XmlInclude(typeof(DunkelConnection))]
    [XmlInclude(typeof(EasyStorageConnection))]
    [XmlInclude(typeof(FTPConnection))]
    [XmlInclude(typeof(FileSystemConnection))]
    [XmlInclude(typeof(GlacierChineseConnection))]
    [XmlInclude(typeof(GlacierConnection))]
    [XmlInclude(typeof(GoogleConnection))]
    [XmlInclude(typeof(GoogleDriveConnection))]
    [XmlInclude(typeof(GreenQloudConnection))]
    [XmlInclude(typeof(HPCloudConnection))]
    [XmlInclude(typeof(HPHelionConnection))]
    [XmlInclude(typeof(HavenCoConnection))]
    [XmlInclude(typeof(HaylixConnection))]
    [XmlInclude(typeof(HitachiConnection))]
    [XmlInclude(typeof(HostEuropeConnection))]
    [XmlInclude(typeof(IDCFrontierConnection))]
    [XmlInclude(typeof(MezeoConnection))]
    [XmlInclude(typeof(OpenStackConnection))]
    [XmlInclude(typeof(QNAPConnection))]
    [XmlInclude(typeof(RackspaceConnection))]
    [XmlInclude(typeof(S3ChineseConnection))]
    [XmlInclude(typeof(S3CommonConnection))]
    [XmlInclude(typeof(S3CompatibleConnection))]
    [XmlInclude(typeof(S3Connection))]
    [XmlInclude(typeof(SFTPConnection))]
    [XmlInclude(typeof(SGConnection))]
    [XmlInclude(typeof(ScalityConnection))]
    [XmlInclude(typeof(SeewebConnection))]
    [XmlInclude(typeof(SoftLayerConnection))]
    [XmlInclude(typeof(ThinkOnConnection))]
    [XmlInclude(typeof(TiscaliConnection))]
    [XmlInclude(typeof(WalrusConnection))]
    public abstract class BaseConnection
    {
        public Guid ID { get; set; } = Guid.NewGuid();
        public string DisplayName { get; set; }
        public string Bucket { get; set; }
        public string BackupPath { get; set; }
        public bool UseSSL { get; set; }

        [XmlIgnore]
        public virtual bool IsSupportSSL
        {
            get { return true; }
        }

        /// <summary>
        /// Whether the account holds what its storage needs to be reached; each kind checks its own fields.
        /// </summary>
        public virtual bool IsValid()
        {
            return true;
        }

        public BaseConnection Clone()
        {
            return (BaseConnection)MemberwiseClone();
        }

        /// <summary>
        /// Same kind and the same stored values.
        /// </summary>
        public bool IsEqual(BaseConnection other)
        {
            return other != null && other.GetType() == GetType() && ToXml(other) == ToXml(this);
        }

        private static string ToXml(BaseConnection connection)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(BaseConnection)).Serialize(writer, connection);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The storage client's server object for this account.
        /// </summary>
        public virtual CloudServer CreateCloudInstance()
        {
            return new CloudServer(this);
        }

        public CloudServer GetServer() { return CreateCloudInstance(); }
        public CloudBucket GetBucket(string bucket) { return new CloudBucket(bucket); }

        /// <summary>
        /// Where the account's backups go, as shown before a plan's own folder: "bucket/".
        /// </summary>
        public virtual string GetBaseFolderPath() { return Bucket + "/"; }

        // The plan runner's members.

        public bool CostShowEstimation { get; set; }
        public double CostPriceGB { get; set; }
        public double CostThreshold { get; set; }
        public bool CostThresholdEnabled { get; set; }

        /// <summary>
        /// Block-level (differential) upload: every account's storage is written by the engine (StorageAccess), which
        /// stores a changed file's changed pages as a differential version (see DifferentialVersion).
        /// </summary>
        [XmlIgnore]
        public virtual bool IsSupportSimpleDifferential { get { return true; } }

        [XmlIgnore]
        public virtual bool IsSupportAdvancedDifferential { get { return true; } }

        /// <summary>
        /// Whether a stored object can be given as a link (StorageAccess.GetUrl).
        /// </summary>
        [XmlIgnore]
        public virtual bool IsSupportSignedUrl { get { return true; } }

        /// <summary>
        /// The storage options of the transfers that follow; the storage layer packs each version as
        /// its own settings say, so the account keeps only the choice of advanced (block) mode.
        /// </summary>
        public void SetBackupOptions(bool advanced, TorbeRo.Backup.Engine.Plan.IBackupFileSettings settings)
        {
            AdvancedMode = advanced;
        }

        [XmlIgnore]
        public bool AdvancedMode { get; private set; }

        public void SetRestoreOptions(bool limitRetrieval, int peakRetrievalRate)
        {
            TorbeRo.Backup.Engine.BackupOptionsStore.SetRestoreOptions(limitRetrieval, peakRetrievalRate);
        }

        /// <summary>
        /// The storage layer writes every object in one piece; there is no chunk size to set.
        /// </summary>
        public void SetChunkSize()
        {
        }

        /// <summary>
        /// Points the storage stand-ins at the settings folder before the run reaches the storage.
        /// </summary>
        public void SetCloudOptions()
        {
            TorbeRo.Stubs.StandInSettings.UseSettingsFolder(TorbeRo.Backup.Engine.EngineSettings.DefaultSettingsFolder);
        }

        // Block-level uploads (multipart): the part limits of the storage and the history of differential versions.

        [XmlIgnore]
        public virtual int MaxUploadPartCount { get { return 10000; } }

        [XmlIgnore]
        public virtual long MaxUploadPartSize { get { return 5L * 1024 * 1024 * 1024; } }

        [XmlIgnore]
        public virtual long MinUploadPartSize { get { return 5L * 1024 * 1024; } }

        [XmlIgnore]
        public virtual long DefaultInCloudPartSize { get { return 0; } }

        [XmlIgnore]
        public TorbeRo.Backup.Engine.DifferentialHistory PlanHistory
        {
            get { return new TorbeRo.Backup.Engine.DifferentialHistory(Path.Combine(TorbeRo.Backup.Engine.EngineSettings.DefaultSettingsFolder, "DifferentialHistory", ID.ToString())); }
        }

        public static class ErrorMessages
        {
            public const string strErrorNoMatchingBackupVersionsFound = "No matching backup versions were found.";
        }

        // What else the storage offers to a plan (the plan wizards show only what it offers).
        [XmlIgnore] public virtual bool IsSupportDelete { get { return true; } }
        [XmlIgnore] public virtual bool IsSupportRRS { get { return false; } }
        [XmlIgnore] public virtual bool IsSupportSSE { get { return false; } }
        [XmlIgnore] public virtual bool IsSupportCompression { get { return true; } }
        [XmlIgnore] public virtual bool IsSupportEncryption { get { return true; } }
        [XmlIgnore] public virtual bool IsSupportFilenameEncyption { get { return true; } }
        // The restore wizard: the storage's kind by name ("Glacier", "SG": the class name without "Connection"),
        // and whether retrieval from it is rate-limited.
        [XmlIgnore] public string CloudType { get { return GetType().Name.Replace("Connection", string.Empty); } }
        [XmlIgnore] public virtual bool IsRestoreLimitRequired { get { return false; } }
    }
}
