using System;
using System.Globalization;

namespace TorbeRo.Backup.Engine.Status
{
    public static class SizeFormatter
    {
        private static readonly string[] Units = { "bytes", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// "1.5 MB"-style text of a byte count.
        /// </summary>
        public static string Format(long size)
        {
            double value = size;
            int unit = 0;
            while (value >= 1024 && unit < Units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return unit == 0 ? size + " bytes" : value.ToString("0.##", CultureInfo.CurrentCulture) + " " + Units[unit];
        }

        public static string FormatDuration(TimeSpan span) { return span.ToString(@"d\.hh\:mm\:ss"); }

        public static string FormatTime(DateTime time) { return time.ToString(CultureInfo.CurrentCulture); }

        public static string Format(TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor.ImportStatus status) { return status.ToString(); }

        public static string Format(TorbeRo.S3Client.ImportExport.Data.JobLocationStatus status) { return status.ToString(); }

        public static string Format(TorbeRo.S3Client.ImportExport.Data.JobProgressStatus status) { return status.ToString(); }

        /// <summary>
        /// The time of a database backup: the time to the whole second (its backup file is named by it).
        /// </summary>
        public static DateTime ToBackupTime(DateTime time) { return new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, time.Kind); }

        public static DateTime NormalizeDate(DateTime time) { return ToBackupTime(time); }

        /// <summary>
        /// The name of a database backup's kind in the storage browser.
        /// </summary>
        public static string FormatBackupType(TorbeRo.Backup.Engine.Plan.BackupType type)
        {
            return type == Plan.BackupType.Full ? "Full" : type == Plan.BackupType.Differential ? "Differential" : "Transaction log";
        }
    }
}
