namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// The commands a plan runs before and after its backup.
    /// </summary>
    public class BackupActions
    {
        public BackupActionPre Pre { get; set; }
        public BackupActionPost Post { get; set; }
    }
}
