// Stands in for the vendor's licence server (online activation, checking of activation codes,
// trial requests and licence reset). It always refuses: no licence, trial or reset is granted here.
namespace TorbeRo.Stubs.Licensing
{
    public static class LicenseServer
    {
        public const string Refusal = "The licence server refused the request.";

        public static bool Activate(string product, string email, string key, out string error)
        {
            error = Refusal;
            return false;
        }

        /// <summary>
        /// Whether the server issued this activation (online, or as an offline activation code).
        /// </summary>
        public static bool Verify(string product, string email, string key, string activationCode)
        {
            return false;
        }

        public static bool RequestTrial(string product, string email, out string error)
        {
            error = Refusal;
            return false;
        }

        public static bool Reset(string product, string email, string key, out string error)
        {
            error = Refusal;
            return false;
        }
    }
}
