using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Utils.Report
{
    /// <summary>
    /// The records of a history report, read whole.
    /// </summary>
    public class ReportSet<T> : List<T>
    {
        public ReportSet()
        {
        }

        public ReportSet(IEnumerable<T> items) : base(items)
        {
        }

        public bool PageExists(int index)
        {
            return true;
        }
    }
}
