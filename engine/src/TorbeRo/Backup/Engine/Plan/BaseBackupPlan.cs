using TorbeRo.Base.Encryption;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A plan that backs something up into storage.
    /// </summary>
    public class BaseBackupPlan : BasePlan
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
    }
}
