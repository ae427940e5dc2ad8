namespace TorbeRo.Backup.Console.Controls.Pages
{
    /// <summary>
    /// The Restore plans tab.
    /// </summary>
    public class RestorePlansPage : PlansPage
    {
        public RestorePlansPage() : base(ErrorReporter.Restore)
        {
        }
    }
}
