using System.Collections.Generic;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The web requests of this process per host: attempts and successes, logged on exit.
    /// </summary>
    public class RequestCounters
    {
        private static readonly RequestCounters instance = new RequestCounters();
        private readonly Dictionary<string, RequestCounter> counters = new Dictionary<string, RequestCounter>();

        public static RequestCounters GetInstance()
        {
            return instance;
        }

        public Dictionary<string, RequestCounter> GetCounters()
        {
            return counters;
        }

        // The plan runner's names.

    }
}
