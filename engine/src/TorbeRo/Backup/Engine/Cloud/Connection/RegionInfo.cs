using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// A SoftLayer region and its authentication address.
    /// </summary>
    public class RegionInfo
    {
        public SoftLayerRegion Region;
        public string Path;
    }
}
