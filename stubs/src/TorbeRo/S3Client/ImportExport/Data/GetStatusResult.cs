// Stand-in for the S3 Import/Export service's job status (see ImportExportService.GetStatus).
using System;

namespace TorbeRo.S3Client.ImportExport.Data
{
    public class GetStatusResult
    {
        public DateTime CreationDate { get; set; }
        public JobLocationStatus LocationCode { get; set; }
        public string LocationMessage { get; set; }
        public JobProgressStatus ProgressCode { get; set; }
        public string ProgressMessage { get; set; }
        public string WarningMessage { get; set; }
        /// <summary>The text of the signature file that must be on the device.</summary>
        public string SignatureFileContents { get; set; }
    }

    public enum JobProgressStatus
    {
        Pending,
        Completed,
        ProcessErrors,
        Cancelled
    }

    public enum JobLocationStatus
    {
        NotReceived,
        Returned
    }
}
