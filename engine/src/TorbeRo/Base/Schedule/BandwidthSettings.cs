namespace TorbeRo.Base.Schedule
{
    /// <summary>
    /// Transfer speed limits in KB/s: one for cloud storage, one for local and network folders.
    /// </summary>
    public class BandwidthSettings
    {
        public bool BandwidthLimitEnabled { get; set; }
        public long BandwidthLimit { get; set; }
        public bool BandwidthLocalLimitEnabled { get; set; }
        public long BandwidthLocalLimit { get; set; }

        /// <summary>
        /// The limit of the given kind of transfer in bytes per second; 0 when unlimited.
        /// </summary>
        public long GetBytesPerSecond(bool local)
        {
            bool enabled = local ? BandwidthLocalLimitEnabled : BandwidthLimitEnabled;
            return enabled ? (local ? BandwidthLocalLimit : BandwidthLimit) * 1024 : 0;
        }
    }
}
