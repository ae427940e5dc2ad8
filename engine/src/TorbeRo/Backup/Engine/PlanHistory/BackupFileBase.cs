namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// Something stored that a restore can bring back.
    /// </summary>
    public abstract class BackupFileBase
    {
    }
}
