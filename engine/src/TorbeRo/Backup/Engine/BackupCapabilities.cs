namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// What the edition in force allows the plan runner (LicenseChecker tells the edition).
    /// </summary>
    public static class BackupCapabilities
    {
        /// <summary>Pre and post commands (every edition).</summary>
        public static bool n() { return true; }

        /// <summary>The resource check does not apply (Pro and MSP).</summary>
        public static bool q() { return LicenseChecker.IsPro; }

        /// <summary>The resource check does not apply (MSP).</summary>
        public static bool u() { return LicenseChecker.IsMSP; }

        /// <summary>The job report for the post command and the licence expiry outcome (MSP).</summary>
        public static bool j() { return LicenseChecker.IsMSP; }

        /// <summary>The trial key goes with notifications (every edition).</summary>
        public static bool aC() { return true; }

        /// <summary>Import to storage on a device (Pro and MSP).</summary>
        public static bool Y() { return LicenseChecker.IsPro; }

        /// <summary>The product name in the report (a branded edition).</summary>
        public static bool U() { return LicenseChecker.IsMSP; }

        public static bool W() { return LicenseChecker.IsMSP; }

        public static bool w() { return LicenseChecker.IsMSP; }

        /// <summary>Notifications through the user's own mail server.</summary>
        public static bool N() { return true; }

        public static bool CanCustomizeEmailNotifications() { return N(); }

        public static bool IsPremium() { return N(); }

        public static bool IsProBackup() { return N(); }

        public static bool SmtpTest() { return N(); }

        public static bool CanUseSmtp() { return N(); }

        /// <summary>Bytes the edition lets the cloud accounts hold (no quota).</summary>
        public static long aD() { return long.MaxValue; }

        /// <summary>Bytes the edition lets the Glacier accounts hold (no quota).</summary>
        public static long ad() { return long.MaxValue; }
    }
}
