namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Whether the plan sends differential (changed pages since the full backup) versions.
    /// </summary>
    public class BackupPlanOptions
    {
        public bool IsDifferential { get; set; }
    }
}
