namespace TorbeRo.Backup.Engine.WebService
{
    public enum ActionCommandResult
    {
        NotExecuted,
        Failed,
        /// <summary>
        /// Fail is another name for Failed; both equal 1.
        /// </summary>
        Fail = Failed,
        Success
    }
}
