using System.Collections.Generic;
using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// The authentication addresses of the SoftLayer regions.
    /// </summary>
    public static class RegionCatalog
    {
        /// <summary>
        /// Builds a new dictionary on every call, so a caller may change it without affecting
        /// others.
        /// </summary>
        public static Dictionary<SoftLayerRegion, RegionInfo> GetEndpoints()
        {
            Dictionary<SoftLayerRegion, RegionInfo> endpoints = new Dictionary<SoftLayerRegion, RegionInfo>();
            Add(endpoints, SoftLayerRegion.Dallas, "https://dal05.objectstorage.softlayer.net/auth/v1.0");
            Add(endpoints, SoftLayerRegion.SanJose, "https://sjc01.objectstorage.softlayer.net/auth/v1.0");
            Add(endpoints, SoftLayerRegion.Amsterdam, "https://ams01.objectstorage.softlayer.net/auth/v1.0");
            Add(endpoints, SoftLayerRegion.Singapore, "https://sng01.objectstorage.softlayer.net/auth/v1.0");
            return endpoints;
        }

        private static void Add(Dictionary<SoftLayerRegion, RegionInfo> endpoints, SoftLayerRegion region, string path)
        {
            // Dictionary.Add throws on a duplicate key, so each region may be listed only once.
            endpoints.Add(region, new RegionInfo { Region = region, Path = path });
        }
    }
}
