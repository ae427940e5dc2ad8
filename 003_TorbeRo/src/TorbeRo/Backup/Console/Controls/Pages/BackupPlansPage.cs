namespace TorbeRo.Backup.Console.Controls.Pages
{
    /// <summary>
    /// The Backup plans tab.
    /// </summary>
    public class BackupPlansPage : PlansPage
    {
        public BackupPlansPage() : base(ErrorReporter.Backup)
        {
        }
    }
}
