using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;

namespace TorbeRo.Backup.Engine.Veeam.VeeamReport
{
    /// <summary>
    /// Writes a job report as JSON.
    /// </summary>
    public static class VeeamReportWriter
    {
        public static string ToJson(VeeamJob job)
        {
            List<Dictionary<string, object>> records = new List<Dictionary<string, object>>();
            foreach (VeeamLogRecord record in job.Command.Records)
            {
                // Enums go out as their names, not their numbers.
                records.Add(new Dictionary<string, object> { { "Status", record.StatusEnum.ToString() }, { "Message", record.Message } });
            }
            // Times use the round-trip "o" format with the invariant culture, so the text does not
            // vary with the machine's locale.
            Dictionary<string, object> command = new Dictionary<string, object>
            {
                { "StartTime", job.Command.StartTime.ToString("o", CultureInfo.InvariantCulture) },
                { "EndTime", job.Command.EndTime.ToString("o", CultureInfo.InvariantCulture) },
                { "Result", job.Command.Result.ToString() },
                { "Records", records }
            };
            return new JavaScriptSerializer().Serialize(new Dictionary<string, object> { { "Command", command } });
        }
    }
}
