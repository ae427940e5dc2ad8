using System.Collections.Generic;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Maps the network shares before a run; a share is reached by its path here.
    /// </summary>
    public static class NetworkShareMapper
    {
        public static void Map(IEnumerable<NetworkCredentialsSettings> shares)
        {
        }
    }
}
