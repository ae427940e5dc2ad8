using System;
using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// A path an account holds, with its stored versions (oldest first).
    /// </summary>
    public class HistoryObject
    {
        public long Id { get; set; }
        public Guid AccountID { get; set; }
        public string Path { get; set; }

        /// <summary>
        /// When the source was found deleted (UTC); null while it exists.
        /// </summary>
        public DateTime? DeletedUtc { get; set; }

        public List<FileVersion> Versions { get; } = new List<FileVersion>();

        public FileVersion LastVersion
        {
            get { return Versions.Count == 0 ? null : Versions[Versions.Count - 1]; }
        }

        /// <summary>
        /// The version whose source was modified at exactly this time; null if none.
        /// </summary>
        public FileVersion GetVersionByDate(DateTime date)
        {
            DateTime utc = date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date;
            return Versions.Find(v => v.ModifyDateUTC.Ticks == utc.Ticks);
        }
    }
}
