using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// How far a page scan is (percent) and how fast it reads (bytes per second).
    /// </summary>
    public class DifferenceProgressArgs : EventArgs
    {
        public double Progress { get; set; }
        public double Speed { get; set; }
    }
}
