namespace TorbeRo.Backup.Engine.Utils.Report
{
    /// <summary>
    /// ReportQuery sorts descending for anything but Ascending.
    /// </summary>
    public enum SortDirection
    {
        Ascending,
        Descending,
    }
}
