namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// Adds no members to OpenStackConnection; only its type tells it apart.
    /// </summary>
    public class SoftLayerConnection : OpenStackConnection
    {
    }
}
