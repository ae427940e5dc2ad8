namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Values follow declaration order: Success 0, AlreadyReset 1, Failed 2.
    /// </summary>
    public enum ResetState
    {
        Success,
        AlreadyReset,
        Failed
    }
}
