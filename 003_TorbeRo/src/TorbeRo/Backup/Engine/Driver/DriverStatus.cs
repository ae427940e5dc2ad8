namespace TorbeRo.Backup.Engine.Driver
{
    /// <summary>
    /// The state of the virtual disk driver.
    /// </summary>
    public enum DriverStatus
    {
        NotInstalled,
        Stopped,
        StopPending,
        StartPending,
        Running,
        ContinuePending,
        PausePending,
        Paused,
        Unknown,
    }
}
