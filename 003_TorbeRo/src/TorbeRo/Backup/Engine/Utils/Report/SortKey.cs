namespace TorbeRo.Backup.Engine.Utils.Report
{
    /// <summary>
    /// What history is sorted by: the time of the record, or (Default) its size.
    /// </summary>
    public enum SortKey
    {
        Default,
        DateTime,
    }
}
