namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// Declares no members; everything comes from GlacierConnection.
    /// </summary>
    public class GlacierChineseConnection : GlacierConnection
    {
    }
}
