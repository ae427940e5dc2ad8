using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// When the licence in force ends, and how many days before that a warning is given.
    /// </summary>
    public static class LicenseExpiry
    {
        public static DateTime H()
        {
            return LicenseData.Instance.LicenseExpireDate ?? DateTime.MaxValue;
        }

        public static double B()
        {
            return 14;
        }
    }
}
