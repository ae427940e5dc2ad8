namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The gate in front of product T: whether its licence is in force, and its licence state
    /// (both as Licensing&lt;T&gt; finds them).
    /// </summary>
    public static class LicenseGate<T>
    {
        public static bool HasLicense()
        {
            return Licensing<T>.IsLicensed();
        }

        public static LicenseState GetState()
        {
            return Licensing<T>.GetState();
        }

        /// <summary>
        /// The plan runner's name for HasLicense.
        /// </summary>
        public static bool B()
        {
            return HasLicense();
        }

        /// <summary>
        /// The serial (licence key) in force; null without a licence.
        /// </summary>
        public static string E()
        {
            return B() ? LicenseData.Instance.ActivateKey : null;
        }
    }
}
