namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// A backed-up file of an account's history.
    /// </summary>
    public class File : HistoryObject
    {
    }
}
