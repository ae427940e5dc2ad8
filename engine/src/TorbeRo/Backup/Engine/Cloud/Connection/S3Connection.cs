namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    public class S3Connection : S3CommonConnection
    {
        /// <summary>
        /// Amazon's service point is known, so only the keys and the bucket are needed.
        /// </summary>
        public override bool IsValid()
        {
            return !string.IsNullOrEmpty(Key) && !string.IsNullOrEmpty(SecretKey) && !string.IsNullOrEmpty(Bucket);
        }

        /// <summary>
        /// The state of an import job of this account (the plan runner's).
        /// </summary>
        public TorbeRo.S3Client.ImportExport.Data.GetStatusResult GetImportJobStatus(string jobId)
        {
            return TorbeRo.S3Client.ImportExport.ImportExportService.GetStatus(jobId);
        }
    }
}
