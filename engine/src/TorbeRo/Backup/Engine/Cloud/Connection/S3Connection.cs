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

        public override bool IsSupportRRS { get { return true; } }
        public override bool IsSupportSSE { get { return true; } }

        /// <summary>
        /// Creates an import job for a device shipped to the bucket; gives the job ID and its manifest.
        /// </summary>
        public string CreateJob(string deviceId, string storageType, string accessKey, string secretKey, bool rrs, out string manifest)
        {
            return TorbeRo.S3Client.ImportExport.ImportExportService.CreateJob(Bucket, deviceId, rrs ? "REDUCED_REDUNDANCY" : storageType, out manifest);
        }

        public void DeleteJob(string jobId)
        {
            TorbeRo.S3Client.ImportExport.ImportExportService.CancelJob(jobId);
        }

        public string GetImportStatusDescription(string jobId)
        {
            TorbeRo.S3Client.ImportExport.Data.GetStatusResult status = GetImportJobStatus(jobId);
            return status.LocationMessage + " " + status.ProgressMessage;
        }

        // The bucket's lifecycle rules and its browser (Archive to Glacier).

        public TorbeRo.S3Client.Data.LifecycleConfiguration GetLifecycleConfiguration(object proxy)
        {
            SetCloudOptions();
            return TorbeRo.Stubs.CloudStore.GetLifecycleConfiguration(Bucket);
        }

        public void ApplyLifecycleConfiguration(TorbeRo.S3Client.Data.LifecycleConfiguration configuration, object proxy)
        {
            SetCloudOptions();
            TorbeRo.Stubs.CloudStore.SetLifecycleConfiguration(Bucket, configuration);
        }

        public CloudBucket GetBucket(string bucket)
        {
            SetCloudOptions();
            return new CloudBucket(bucket);
        }
    }
}
