using System.Collections.Generic;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// Client of the vendor's support service: sends a problem report with the zipped logs.
    /// </summary>
    public class ReportIssue
    {
        public const string ServiceName = "ReportIssue";

        /// <summary>
        /// Submits a report from a user with no support account; issueId is the number the service
        /// gives the report.
        /// </summary>
        public void SubmitNotRegistered4(string productId, string version, string name, string email, string problem, bool registered, string base64Zip, string licenseInfo, string activateKey, out int issueId)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("productId", productId);
            fields.Add("version", version);
            fields.Add("name", name);
            fields.Add("email", email);
            fields.Add("problem", problem);
            fields.Add("registered", registered.ToString());
            fields.Add("logs", base64Zip);
            fields.Add("licenseInfo", licenseInfo);
            fields.Add("activateKey", activateKey);
            issueId = VendorWebService.Submit(ServiceName, fields);
        }
    }
}
