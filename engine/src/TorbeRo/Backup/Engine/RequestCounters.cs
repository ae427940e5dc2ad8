using System.Collections.Generic;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The requests of this process per host.
    /// </summary>
    public class RequestCounters
    {
        private static readonly RequestCounters instance = new RequestCounters();
        private readonly Dictionary<string, RequestCounter> counters = new Dictionary<string, RequestCounter>();

        public static RequestCounters A() { return instance; }

        public Dictionary<string, RequestCounter> b() { return counters; }
    }
}
