using System;
using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Veeam.VeeamReport
{
    /// <summary>
    /// The run a job report tells of: its times, records and result.
    /// </summary>
    public class VeeamCommand
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public List<VeeamLogRecord> Records { get; } = new List<VeeamLogRecord>();
        public VeeamRecordStatus Result { get; private set; }

        public void SetResult(VeeamRecordStatus result) { Result = result; }
    }
}
