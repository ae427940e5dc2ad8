namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// What the licence in force allows. Without a licence: the standard edition, no account with
    /// the vendor, no MSP, Pro or custom mail server features.
    /// </summary>
    public static class LicenseChecker
    {
        public enum AccessLevel
        {
            Standard,
            Pro,
            MSP
        }

        public static bool IsLicensingEnabled()
        {
            return true;
        }

        /// <summary>
        /// The edition of the licence in force; the standard one while no licence is in force.
        /// </summary>
        public static AccessLevel GetAccessLevel()
        {
            return AccessLevel.Standard;
        }

        public static bool IsPro
        {
            get { return GetAccessLevel() != AccessLevel.Standard; }
        }

        public static bool IsMSP
        {
            get { return GetAccessLevel() == AccessLevel.MSP; }
        }

        public static bool IsCustomMailServer
        {
            get { return IsMSP; }
        }

        /// <summary>
        /// Whether the user has a storage account in the settings, which names the user without an e-mail.
        /// </summary>
        public static bool HasAccount()
        {
            return EngineSettings.Instance.Accounts.Count > 0;
        }
    }
}
