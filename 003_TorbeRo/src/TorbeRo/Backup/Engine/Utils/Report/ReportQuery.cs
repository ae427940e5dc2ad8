using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace TorbeRo.Backup.Engine.Utils.Report
{
    /// <summary>
    /// History reports: the records (events) the plan runner keeps in the history database of the
    /// settings folder, filtered by plan, kind, failure and time, in the asked order.
    /// </summary>
    public static class ReportQuery
    {
        /// <summary>
        /// This covers every plan and every run.
        /// </summary>
        public static ReportSet<ReportItem> CreateReport(OperationTypes type, bool failedOnly, DateTime from, ReportOrdering ordering)
        {
            return CreateReport(Guid.Empty, type, failedOnly, false, false, from, ordering);
        }

        /// <summary>
        /// planId Guid.Empty: every plan. lastRunOnly: only the plan's latest run.
        /// </summary>
        public static ReportSet<ReportItem> CreateReport(Guid planId, OperationTypes type, bool failedOnly, bool lastRunOnly, bool unused,
            DateTime from, ReportOrdering ordering)
        {
            ReportSet<ReportItem> report = new ReportSet<ReportItem>();
            // A missing history file gives an empty report, not an error.
            string file = Path.Combine(EngineSettings.DefaultSettingsFolder, "history.db");
            if (!File.Exists(file))
            {
                return report;
            }
            // Each filter is switched off by a sentinel: @p0 '' means any plan, @p1 0 means any
            // operation, @p2 0 means failed or not. A record counts as failed when its message is
            // not empty, and a NULL message counts as empty. The ORDER BY pieces are fixed
            // strings, and id breaks ties so rows with equal keys keep a fixed order. A null
            // ordering sorts by time, newest first.
            string sql = "SELECT operation, message, file, size, time FROM events WHERE (@p0 = '' OR plan = @p0) AND (@p1 = 0 OR operation = @p1)"
                + " AND (@p2 = 0 OR IFNULL(message, '') <> '') AND time >= @p3"
                + (lastRunOnly ? " AND run = (SELECT MAX(run) FROM events WHERE plan = @p0)" : "")
                + " ORDER BY " + (ordering != null && ordering.GetSortKey() == SortKey.Default ? "size" : "time")
                + (ordering != null && ordering.Direction == SortDirection.Ascending ? " ASC" : " DESC") + ", id";
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                // The stored plan column must hold the Guid in the same form: 36 lowercase
                // characters with hyphens.
                command.Parameters.AddWithValue("@p0", planId == Guid.Empty ? "" : planId.ToString());
                command.Parameters.AddWithValue("@p1", (int)type);
                command.Parameters.AddWithValue("@p2", failedOnly ? 1 : 0);
                // Times are compared as ticks, so the DateTimeKind of from is ignored. DateTimes
                // read back have Kind Unspecified.
                command.Parameters.AddWithValue("@p3", from.Ticks);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A NULL size reads as 0, and a NULL message or file reads as null.
                        report.Add(new ReportItem((OperationTypes)Convert.ToInt32(reader[0]), reader[1] as string, reader[2] as string,
                            reader.IsDBNull(3) ? 0 : Convert.ToInt64(reader[3]), new DateTime(Convert.ToInt64(reader[4]))));
                    }
                }
            }
            return report;
        }
    }
}
