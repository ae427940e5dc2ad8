namespace TorbeRo.Backup.Engine.Utils.Report
{
    /// <summary>
    /// An empty report.
    /// </summary>
    public class ReportStore<T> : ReportSet<T>
    {
    }
}
