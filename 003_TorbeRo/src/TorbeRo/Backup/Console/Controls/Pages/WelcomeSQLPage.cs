namespace TorbeRo.Backup.Console.Controls.Pages
{
    /// <summary>
    /// The first page of the SQL Server edition while no storage account is set up.
    /// </summary>
    public class WelcomeSQLPage : WelcomePage
    {
    }
}
