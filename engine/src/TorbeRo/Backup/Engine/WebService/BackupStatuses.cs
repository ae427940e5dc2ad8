namespace TorbeRo.Backup.Engine.WebService
{
    public enum BackupStatuses
    {
        Success,
        Failed,
        /// <summary>
        /// ERROR is another name for Failed; both equal 1.
        /// </summary>
        ERROR = Failed,
        Warning,
        WithErrors
    }
}
