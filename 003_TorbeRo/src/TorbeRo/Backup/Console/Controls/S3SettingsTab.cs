namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// The settings tab of Amazon S3 accounts.
    /// </summary>
    public class S3SettingsTab : SettingsTab
    {
    }
}
