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
    }
}
