// Stand-in for the S3 Import/Export service: import jobs kept per bucket (jobs/ in the bucket's folder of the cloud
// storage stand-in). A job is created for a device; when the device "arrives" (ReceiveDevice, given the device's
// folder), its files are imported into the bucket if the job's signature file is on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TorbeRo.S3Client.ImportExport.Data;
using TorbeRo.Stubs;

namespace TorbeRo.S3Client.ImportExport
{
    public static class ImportExportService
    {
        /// <summary>Creates an import job into the bucket for the device; gives the job id and its manifest.</summary>
        public static string CreateJob(string bucket, string deviceId, string storageClass, out string manifest)
        {
            StoredImportJob job = new StoredImportJob();
            job.JobId = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
            job.Bucket = bucket;
            job.DeviceId = deviceId;
            job.Created = DateTime.UtcNow;
            job.Signature = Convert.ToBase64String(Encoding.UTF8.GetBytes(StandInSettings.Hash(job.JobId + "|" + bucket + "|" + deviceId)));
            job.Location = JobLocationStatus.NotReceived;
            job.Progress = JobProgressStatus.Pending;
            job.LocationMessage = "The device has not been received.";
            job.ProgressMessage = "The job is waiting for the device.";
            StringBuilder text = new StringBuilder();
            text.AppendLine("manifestVersion: 2.0");
            text.AppendLine("deviceId: " + deviceId);
            text.AppendLine("bucket: " + bucket);
            text.AppendLine("storageClass: " + storageClass);
            job.Manifest = manifest = text.ToString();
            Save(job);
            return job.JobId;
        }

        public static GetStatusResult GetStatus(string jobId)
        {
            StoredImportJob job = Find(jobId);
            GetStatusResult result = new GetStatusResult();
            result.CreationDate = job.Created;
            result.LocationCode = job.Location;
            result.LocationMessage = job.LocationMessage;
            result.ProgressCode = job.Progress;
            result.ProgressMessage = job.ProgressMessage;
            result.WarningMessage = job.WarningMessage;
            result.SignatureFileContents = job.Signature;
            return result;
        }

        /// <summary>Cancels a job whose device has not been received.</summary>
        public static void CancelJob(string jobId)
        {
            StoredImportJob job = Find(jobId);
            if (job.Location != JobLocationStatus.NotReceived)
            {
                throw new InvalidOperationException(string.Format("The import job {0} can no longer be cancelled.", jobId));
            }
            job.Progress = JobProgressStatus.Cancelled;
            job.ProgressMessage = "The job was cancelled.";
            Save(job);
        }

        /// <summary>
        /// The device arrives: if a file on it holds the job's signature, every other file is put into the bucket
        /// (key = its path under the device folder, with "/"), and the job completes; otherwise it ends with
        /// ProcessErrors. Either way the device is returned.
        /// </summary>
        public static void ReceiveDevice(string jobId, string deviceFolder)
        {
            StoredImportJob job = Find(jobId);
            if (job.Progress == JobProgressStatus.Cancelled)
            {
                throw new InvalidOperationException(string.Format("The import job {0} was cancelled.", jobId));
            }
            string root = Path.GetFullPath(deviceFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            List<string> files = new List<string>(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
            string signatureFile = files.Find(f => Path.GetDirectoryName(f) + Path.DirectorySeparatorChar == root
                                                   && new FileInfo(f).Length < 4096 && File.ReadAllText(f).Trim() == job.Signature);
            if (signatureFile == null)
            {
                job.Progress = JobProgressStatus.ProcessErrors;
                job.ProgressMessage = "The device holds no signature file of this job; nothing was imported.";
            }
            else
            {
                files.Remove(signatureFile);
                foreach (string file in files)
                {
                    CloudStore.PutFile(job.Bucket, file.Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/'), file, null);
                }
                job.Progress = JobProgressStatus.Completed;
                job.ProgressMessage = string.Format("{0} files were imported.", files.Count);
            }
            job.Location = JobLocationStatus.Returned;
            job.LocationMessage = "The device was received and returned.";
            Save(job);
        }

        private static StoredImportJob Find(string jobId)
        {
            foreach (string bucket in CloudStore.ListBuckets())
            {
                StoredImportJob job = StandInSettings.Load<StoredImportJob>(JobPath(bucket, jobId));
                if (job != null)
                {
                    return job;
                }
            }
            throw new ArgumentException(string.Format("There is no import job {0}.", jobId));
        }

        private static void Save(StoredImportJob job)
        {
            StandInSettings.Save(JobPath(job.Bucket, job.JobId), job);
        }

        private static string JobPath(string bucket, string jobId)
        {
            return Path.Combine(CloudStore.ExistingBucket(bucket), "jobs", StandInSettings.SafeName(jobId) + ".xml");
        }
    }

    public class StoredImportJob
    {
        public string JobId;
        public string Bucket;
        public string DeviceId;
        public string Manifest;
        public string Signature;
        public DateTime Created;
        public JobLocationStatus Location;
        public string LocationMessage;
        public JobProgressStatus Progress;
        public string ProgressMessage;
        public string WarningMessage;
    }
}
