namespace TorbeRo.Base.Encryption
{
    /// <summary>
    /// Declaration order fixes the values: None is 0, so a default value means no encryption.
    /// </summary>
    public enum EncryptionAlgorithm
    {
        None,
        AES,
        DES,
        RC2,
        TripleDES
    }
}
