using System;
using System.Xml.Serialization;
using TorbeRo.Backup.Engine.Status.Error;

namespace TorbeRo.Backup.Engine.Status
{
    /// <summary>
    /// The state of a plan's runs: whether it runs now and how its last run ended.
    /// </summary>
    public class CopyStatus : XmlStatus
    {
        public bool IsRunning { get; set; }
        public string LastRunResult { get; set; }

        // The plan runner's members: the stage or outcome, the counters of the current pass and the
        // totals of the run (a continuous run adds its passes up until its totals are cleared).

        private long passedUploadedFileCount, passedUploadedFileSize, passedFailedFileCount, passedScannedFileCount, passedScannedFileSize,
            passedFileCount, passedDataSize, passedDeletedFileCount, passedFilesToDeleteCount;

        public ExecutionStatus Mode { get; set; }

        [XmlIgnore]
        public BaseError Error { get; set; }

        /// <summary>
        /// The message of the error the run ended with, as saved.
        /// </summary>
        public string ErrorMessage
        {
            get { return Error == null ? null : Error.Message; }
            set { Error = value == null ? null : new BaseError(value); }
        }

        public string Description { get; set; }
        public int Progress { get; set; }
        public string LastFile { get; set; }
        public DateTime LastRunTime { get; set; }
        public bool SearchFinished { get; set; }

        [XmlIgnore]
        public TimeSpan TimeLeft { get; set; }

        public TimeSpan ElapsedTime
        {
            get { return LastRunTime == DateTime.MinValue ? TimeSpan.Zero : DateTime.Now - LastRunTime; }
        }

        /// <summary>
        /// Bytes uploaded per second so far.
        /// </summary>
        public double Speed
        {
            get { return ElapsedTime.TotalSeconds <= 0 ? 0 : UploadedFileSize / ElapsedTime.TotalSeconds; }
        }

        public int UploadedFileCount { get; set; }
        public long UploadedFileSize { get; set; }
        public int FailedFileCount { get; set; }
        public int UploadedDatabaseCount { get; set; }
        public int ScannedFileCount { get; set; }
        public long ScannedFileSize { get; set; }
        public int FileCount { get; set; }
        public long DataSize { get; set; }
        public int DeletedFileCount { get; set; }
        public int FilesToDeleteCount { get; set; }

        public int TotalUploadedFileCount { get; set; }
        public long TotalUploadedFileSize { get; set; }
        public int TotalFailedFileCount { get; set; }
        public int TotalScannedFileCount { get; set; }
        public long TotalScannedFileSize { get; set; }
        public int TotalFileCount { get; set; }
        public long TotalDataSize { get; set; }
        public int TotalDeletedFileCount { get; set; }
        public int TotalFilesToDeleteCount { get; set; }

        private static readonly ExecutionStatus[] Outcomes = { ExecutionStatus.Inactive, ExecutionStatus.Success, ExecutionStatus.Warning,
            ExecutionStatus.Incomplete, ExecutionStatus.FatalError, ExecutionStatus.Interrupted, ExecutionStatus.LicenseRestriction };

        /// <summary>
        /// Saves the status at this stage (an outcome ends the run: it is then its last result).
        /// </summary>
        public void Save(ExecutionStatus mode)
        {
            Mode = mode;
            IsRunning = Array.IndexOf(Outcomes, mode) < 0;
            if (!IsRunning)
            {
                LastRunResult = mode.ToString();
            }
            Save();
        }

        public void SaveAlways()
        {
            Save(Mode);
        }

        public void UpdateTotalCounters()
        {
            TotalUploadedFileCount = (int)passedUploadedFileCount + UploadedFileCount;
            TotalUploadedFileSize = passedUploadedFileSize + UploadedFileSize;
            TotalFailedFileCount = (int)passedFailedFileCount + FailedFileCount;
            TotalScannedFileCount = (int)passedScannedFileCount + ScannedFileCount;
            TotalScannedFileSize = passedScannedFileSize + ScannedFileSize;
            TotalFileCount = (int)passedFileCount + FileCount;
            TotalDataSize = passedDataSize + DataSize;
            TotalDeletedFileCount = (int)passedDeletedFileCount + DeletedFileCount;
            TotalFilesToDeleteCount = (int)passedFilesToDeleteCount + FilesToDeleteCount;
        }

        /// <summary>
        /// Starts a new pass; the counters so far stay in the totals.
        /// </summary>
        public void ClearCurrentCounters()
        {
            passedUploadedFileCount += UploadedFileCount; passedUploadedFileSize += UploadedFileSize; passedFailedFileCount += FailedFileCount;
            passedScannedFileCount += ScannedFileCount; passedScannedFileSize += ScannedFileSize; passedFileCount += FileCount;
            passedDataSize += DataSize; passedDeletedFileCount += DeletedFileCount; passedFilesToDeleteCount += FilesToDeleteCount;
            UploadedFileCount = FailedFileCount = ScannedFileCount = FileCount = DeletedFileCount = FilesToDeleteCount = 0;
            UploadedFileSize = ScannedFileSize = DataSize = 0;
        }

        public void ClearTotalCounters()
        {
            passedUploadedFileCount = passedUploadedFileSize = passedFailedFileCount = passedScannedFileCount = passedScannedFileSize = 0;
            passedFileCount = passedDataSize = passedDeletedFileCount = passedFilesToDeleteCount = 0;
            ClearCurrentCounters();
            passedUploadedFileCount = passedUploadedFileSize = passedFailedFileCount = passedScannedFileCount = passedScannedFileSize = 0;
            passedFileCount = passedDataSize = passedDeletedFileCount = passedFilesToDeleteCount = 0;
            UpdateTotalCounters();
        }
    }
}
