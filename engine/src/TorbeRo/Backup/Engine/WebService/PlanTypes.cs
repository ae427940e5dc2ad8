namespace TorbeRo.Backup.Engine.WebService
{
    public enum PlanTypes
    {
        /// <summary>
        /// FileBackup is 0, so an unset PlanType reads as FileBackup.
        /// </summary>
        FileBackup,
        ImageBackup
    }
}
