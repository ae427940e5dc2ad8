namespace TorbeRo.Backup.Engine.Veeam.VeeamReport
{
    public class VeeamLogRecord
    {
        public gv StatusEnum { get; private set; }
        public string Message { get; set; }

        public void SetStatus(gv status) { StatusEnum = status; }
    }
}

namespace TorbeRo.Backup.Engine.Veeam.VeeamReport
{
    /// <summary>
    /// The outcome of a job report record.
    /// </summary>
    public enum gv
    {
        Success,
        Warning,
        Error
    }
}
