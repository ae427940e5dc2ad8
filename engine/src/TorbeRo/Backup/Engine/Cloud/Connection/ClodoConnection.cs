namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// Declares no members; everything comes from OpenStackConnection.
    /// </summary>
    public class ClodoConnection : OpenStackConnection
    {
    }
}
