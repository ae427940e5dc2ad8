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
        public gv Result { get; private set; }

        public void SetResult(gv result) { Result = result; }
    }
}
