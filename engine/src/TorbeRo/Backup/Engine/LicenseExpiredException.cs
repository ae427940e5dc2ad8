using System;

namespace TorbeRo.Backup.Engine
{
    public class LicenseExpiredException : Exception
    {
        /// <summary>
        /// {0:d} uses the current culture's short date pattern.
        /// </summary>
        public LicenseExpiredException(DateTime expiry)
            : base(string.Format("The licence expired on {0:d}.", expiry))
        {
        }
    }
}
