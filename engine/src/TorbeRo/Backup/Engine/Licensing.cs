using System;
using System.Text;
using TorbeRo.Stubs.Licensing;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The licence of product T: the stored licence data (LicenseData) counts only as far as the
    /// licence server confirms it; activation, trial and reset are asked of the server.
    /// </summary>
    public static class Licensing<T>
    {
        /// <summary>
        /// The type name of T is the product sent to the licence server, so renaming T changes it.
        /// </summary>
        private static string Product
        {
            get { return typeof(T).Name; }
        }

        public static bool IsLicensed()
        {
            LicenseData data = LicenseData.Instance;
            // No caching: every call asks LicenseServer.Verify again.
            return !string.IsNullOrEmpty(data.ActivationCode) && LicenseServer.Verify(Product, data.UserEmail, data.ActivateKey, data.ActivationCode);
        }

        public static LicenseState GetState()
        {
            if (IsLicensed())
            {
                return LicenseState.Licensed;
            }
            LicenseData data = LicenseData.Instance;
            // Reached only without a confirmed licence; an unverified trial key counts as no
            // licence.
            if (string.IsNullOrEmpty(data.TrialKey) || !LicenseServer.Verify(Product, data.UserEmail, null, data.TrialKey))
            {
                return LicenseState.None;
            }
            // A trial without a stored expiry date reads as MinValue, so it is always expired.
            return GetTrialExpireDate() < DateTime.Now ? LicenseState.TrialExpired : LicenseState.Trial;
        }

        /// <summary>
        /// The licence state, as sent with a support request.
        /// </summary>
        public static string GetLicenseInfo()
        {
            return GetState().ToString();
        }

        public static DateTime GetTrialExpireDate()
        {
            return LicenseData.Instance.TrialExpiresOn ?? DateTime.MinValue;
        }

        /// <summary>
        /// A licence can be activated unless one is in force.
        /// </summary>
        public static bool CanActivate()
        {
            return !IsLicensed();
        }

        /// <summary>
        /// The text the user sends to support to have an offline activation code made.
        /// </summary>
        public static string CreateOfflineRequest(string email, string key)
        {
            // Four lines joined by \n: product, email, key and machine name. Null values become
            // empty lines. The Base64 of the UTF-8 bytes is returned.
            string request = string.Join("\n", Product, email, key, Environment.MachineName);
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(request));
        }

        public static bool ActivateOffline(string email, string key, string code, DateTime? expire, DateTime? create)
        {
            if (!LicenseServer.Verify(Product, email, key, code))
            {
                return false;
            }
            Store(email, key, code, expire, create);
            return true;
        }

        public static bool ActivateOnline(string email, string key, out string error)
        {
            // On success, error holds the activation code; it is stored and then cleared.
            if (!LicenseServer.Activate(Product, email, key, out error))
            {
                return false;
            }
            // The expiry and creation dates are taken from LicenseData as they stand at this
            // point.
            Store(email, key, error, LicenseData.Instance.LicenseExpireDate, LicenseData.Instance.LicenseCreateDate);
            error = null;
            return true;
        }

        public static bool ValidateTrialEmail(string email)
        {
            int at = email == null ? -1 : email.IndexOf('@');
            return at > 0 && email.IndexOf('.', at) > at + 1 && !email.EndsWith(".");
        }

        public static bool RequestTrial(string email, string key, out string error)
        {
            return LicenseServer.RequestTrial(Product, email, out error);
        }

        public static ResetState Reset()
        {
            string error;
            LicenseData data = LicenseData.Instance;
            // Local data changes only after the server accepts the reset. Email and key are kept;
            // only the code is cleared.
            if (!LicenseServer.Reset(Product, data.UserEmail, data.ActivateKey, out error))
            {
                return ResetState.Failed;
            }
            data.ActivationCode = null;
            LicenseData.Save();
            return ResetState.Success;
        }

        private static void Store(string email, string key, string code, DateTime? expire, DateTime? create)
        {
            LicenseData data = LicenseData.Instance;
            data.UserEmail = email;
            data.ActivateKey = key;
            data.ActivationCode = code;
            data.LicenseExpireDate = expire;
            data.LicenseCreateDate = create;
            LicenseData.Save();
        }
    }
}
