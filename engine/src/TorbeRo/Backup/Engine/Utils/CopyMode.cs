namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// How the writers are told of a snapshot: None (a plain copy) or Full (a full backup: the writer may truncate its logs).
    /// </summary>
    public enum CopyMode
    {
        None,
        Full
    }
}
