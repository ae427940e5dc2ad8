using System;

namespace TorbeRo.Backup.Engine.Utils.Report
{
    /// <summary>
    /// One history record of a plan's run: what was done to which file, and the error text if it failed.
    /// </summary>
    public class ReportItem
    {
        private readonly OperationTypes m_type;
        private readonly string m_message;
        private readonly string m_file;
        private readonly long m_size;
        private readonly DateTime m_time;

        public ReportItem(OperationTypes type, string message, string file, long size, DateTime time)
        {
            m_type = type;
            m_message = message ?? string.Empty;
            m_file = file ?? string.Empty;
            m_size = size;
            m_time = time;
        }

        public OperationTypes GetOperationType() { return m_type; }
        public string GetMessage() { return m_message; }
        public string GetFileName() { return m_file; }
        public long GetSize() { return m_size; }
        public DateTime GetFinishTime() { return m_time; }
        public DateTime GetModificationDate() { return m_time; }
        public int GetTotalSeconds() { return 0; }
    }
}
