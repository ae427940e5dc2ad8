namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// The settings of a Google Drive client.
    /// </summary>
    public class GDocsSettings : GoogleSettings
    {
    }
}
