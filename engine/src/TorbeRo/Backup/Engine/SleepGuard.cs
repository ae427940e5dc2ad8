using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Keeps the machine from sleeping until disposed (the sleep prevention of the OS stand-ins keeps the request).
    /// </summary>
    public class SleepGuard : IDisposable
    {
        public bool Active { get; private set; } = true;

        public void Dispose()
        {
            Active = false;
        }
    }
}
