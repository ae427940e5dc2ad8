namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The licence check of a run: a licence or a trial in force.
    /// </summary>
    public static class LicenseCheck
    {
        public static bool A(out string message, out bool expired)
        {
            LicenseState state = Licensing<LicenseKind>.GetState();
            expired = state == LicenseState.TrialExpired;
            message = expired ? "The trial period has expired." : "The product is not licensed.";
            if (state == LicenseState.Licensed || state == LicenseState.Trial)
            {
                message = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Virtual machines the licence allows; none without a licence.
        /// </summary>
        public static int GetVmLimit()
        {
            return Licensing<LicenseKind>.IsLicensed() ? int.MaxValue : 0;
        }
    }
}
