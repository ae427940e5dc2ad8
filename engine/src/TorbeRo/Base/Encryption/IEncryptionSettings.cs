namespace TorbeRo.Base.Encryption
{
    /// <summary>
    /// The encryption choice of something that is backed up (a plan).
    /// </summary>
    public interface IEncryptionSettings
    {
        EncryptionAlgorithm EncryptionAlgorithm { get; set; }
    }
}
