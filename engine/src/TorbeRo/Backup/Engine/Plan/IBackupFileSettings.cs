namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// How files are stored: compressed, encrypted with the password.
    /// </summary>
    public interface IBackupFileSettings
    {
        bool UseCompression { get; set; }
        bool UseEncryption { get; set; }
        string EncryptionPassword { get; set; }
    }
}
