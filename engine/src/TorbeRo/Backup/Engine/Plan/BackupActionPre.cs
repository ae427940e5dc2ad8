namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// Adds no members to BackupAction; only its type tells it apart.
    /// </summary>
    public class BackupActionPre : BackupAction
    {
    }
}
