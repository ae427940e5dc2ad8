namespace TorbeRo.Backup.Engine.WindowsServer
{
    /// <summary>
    /// What of a system image is restored: the whole image, or only the volume that holds the operating system.
    /// </summary>
    public enum SystemImageBackupKinds
    {
        LocalSystemImage,
        OSDriverOnly,
        BareMetalRecovery = LocalSystemImage,
        BareMetal = LocalSystemImage,
        SystemState = OSDriverOnly
    }
}
