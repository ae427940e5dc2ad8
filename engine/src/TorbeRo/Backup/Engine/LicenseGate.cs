namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The licence of product T as the plan runner asks about it.
    /// </summary>
    public static class LicenseGate<T>
    {
        /// <summary>
        /// Whether a licence is in force (confirmed by the licence server).
        /// </summary>
        public static bool B()
        {
            return Licensing<LicenseKind>.IsLicensed();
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
