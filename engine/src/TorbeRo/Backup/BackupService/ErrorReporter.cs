using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Utils.Report;

namespace TorbeRo.Backup.BackupService
{
    /// <summary>
    /// The plan runner's records in the history database: one run record per run (its plan, start,
    /// outcome and resources) and the records (ErrorEvent) of what the run did and what failed.
    /// </summary>
    public static class ErrorReporter
    {
        private static Guid account;
        private static long currentRun;
        private static Guid currentPlan;

        /// <summary>
        /// The account the next records are made for.
        /// </summary>
        public static void SetAccount(BaseConnection connection)
        {
            account = connection == null ? Guid.Empty : connection.ID;
        }

        /// <summary>
        /// The run record of the plan: made on the first call of a run, brought up to date after.
        /// </summary>
        public static void SaveRun(Guid planId, PlanStatus status, TimeSpan processorTime, long peakMemory)
        {
            string error = status.Error == null ? null : status.Error.Message;
            if (currentRun == 0 || currentPlan != planId)
            {
                currentPlan = planId;
                currentRun = BaseDatabaseUtil.Execute("INSERT INTO runs (plan, started, mode, error, cpu, memory) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                    planId.ToString(), DateTime.UtcNow.Ticks, status.Mode.ToString(), error, processorTime.Ticks, peakMemory);
                return;
            }
            BaseDatabaseUtil.Execute("UPDATE runs SET mode = @p1, error = @p2, cpu = @p3, memory = @p4 WHERE id = @p0",
                currentRun, status.Mode.ToString(), error, processorTime.Ticks, peakMemory);
        }

        public static void Add(ErrorEvent record)
        {
            Guid plan = record.PlanID == Guid.Empty ? currentPlan : record.PlanID;
            Guid recordAccount = record.AccountID == Guid.Empty ? account : record.AccountID;
            BaseDatabaseUtil.Execute("INSERT INTO events (run, plan, account, operation, message, file, size, time, recorded) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                currentRun, plan.ToString(), recordAccount.ToString(), (int)record.Operation, record.Message, record.File, record.Size, record.VersionTime.Ticks, DateTime.UtcNow.Ticks);
        }

        public static void Publish(ErrorEvent record) { Add(record); }

        public static void Report(ErrorEvent record) { Add(record); }

        /// <summary>
        /// The plan's records of the operation (every one for All) made since the time: only the failed
        /// ones when onlyFailed, the good ones too when withSucceeded, and only those of the plan's last
        /// run before this one when lastRunOnly.
        /// </summary>
        public static IList<ErrorEvent> GetEntries(Guid planId, OperationTypes operation, bool onlyFailed, bool withSucceeded, bool lastRunOnly, DateTime since, object ordering)
        {
            string sql = "SELECT operation, message, file, size, time, account FROM events WHERE plan = @p0 AND (@p1 = 0 OR operation = @p1) AND recorded >= @p2";
            if (onlyFailed || !withSucceeded)
            {
                sql += " AND message IS NOT NULL";
            }
            if (lastRunOnly)
            {
                sql += " AND run = (SELECT MAX(id) FROM runs WHERE plan = @p0 AND id <> @p3)";
            }
            List<ErrorEvent> records = new List<ErrorEvent>();
            DateTime from = since.Kind == DateTimeKind.Local ? since.ToUniversalTime() : since;
            foreach (object[] row in BaseDatabaseUtil.Query(sql + " ORDER BY id", planId.ToString(), (int)operation, lastRunOnly ? 0 : from.Ticks, currentRun))
            {
                ErrorEvent record = new ErrorEvent(null, (string)row[1], (OperationTypes)Convert.ToInt32(row[0]), (string)row[2], Convert.ToInt64(row[3]), planId,
                    new DateTime(Convert.ToInt64(row[4]), DateTimeKind.Utc), 0);
                record.AccountID = new Guid((string)row[5]);
                records.Add(record);
            }
            return records;
        }

        /// <summary>
        /// Opens the records of a run (the history database is made if missing).
        /// </summary>
        public static void Open()
        {
            BaseDatabaseUtil.Open().Dispose();
        }

        /// <summary>
        /// A new run starts with no run record.
        /// </summary>
        public static void BeginRun()
        {
            if (currentPlan == Guid.Empty)
            {
                currentRun = 0;
            }
        }

        /// <summary>
        /// The records so far are written (each is written when made).
        /// </summary>
        public static void Flush()
        {
        }

        /// <summary>
        /// Ends the records of the run.
        /// </summary>
        public static void EndRun()
        {
            currentRun = 0;
            currentPlan = Guid.Empty;
        }
    }
}
