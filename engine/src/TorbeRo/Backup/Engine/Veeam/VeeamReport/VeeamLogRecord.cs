namespace TorbeRo.Backup.Engine.Veeam.VeeamReport
{
    public class VeeamLogRecord
    {
        /// <summary>
        /// Set only through SetStatus; a new record starts as Success, the enum's zero.
        /// </summary>
        public VeeamRecordStatus StatusEnum { get; private set; }
        public string Message { get; set; }

        public void SetStatus(VeeamRecordStatus status) { StatusEnum = status; }
    }
}

namespace TorbeRo.Backup.Engine.Veeam.VeeamReport
{
    /// <summary>
    /// The outcome of a job report record.
    /// </summary>
    public enum VeeamRecordStatus
    {
        Success,
        Warning,
        Error
    }
}
