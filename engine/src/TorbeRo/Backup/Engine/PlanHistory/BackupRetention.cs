using System;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// The retention rule of file, SQL Server, Exchange and PostgreSQL backups: the newest backup is kept (unless
    /// deleteLastVersion, then only while it is not older than the retention time); an older one is kept while fewer
    /// than RetentionNumberOfVersions backups are newer (0: no limit) and it is not older than RetentionTime (zero: no limit).
    /// A plan that uses the default retention goes by the engine's defaults (Options' General tab) instead.
    /// </summary>
    public static class BackupRetention
    {
        public static bool IsKept(int newerCount, DateTime timeUtc, IExchangeSettings settings)
        {
            return IsKept(newerCount, timeUtc, (IBackupPlan)settings, true);
        }

        /// <summary>
        /// Whether the plan's retention, or the engine's defaults when the plan uses them, keeps the backup; keepNewest
        /// keeps the newest whatever deleteLastVersion says.
        /// </summary>
        public static bool IsKept(int newerCount, DateTime timeUtc, IBackupPlan plan, bool keepNewest)
        {
            bool defaults = plan.RetentionUseDefaultSettings;
            return IsKept(newerCount, timeUtc, defaults ? EngineSettings.Instance.DefaultRetentionNumberOfVersions : plan.RetentionNumberOfVersions,
                defaults ? EngineSettings.Instance.DefaultRetentionTime : plan.RetentionTime,
                !keepNewest && (defaults ? EngineSettings.Instance.DefaultRetentionDeleteLastVersion : plan.RetentionDeleteLastVersion));
        }

        public static bool IsKept(int newerCount, DateTime timeUtc, int numberOfVersions, TimeSpan retentionTime, bool deleteLastVersion)
        {
            bool young = retentionTime <= TimeSpan.Zero || DateTime.UtcNow - timeUtc <= retentionTime;
            return (newerCount == 0 && !deleteLastVersion) || (young && (numberOfVersions <= 0 || newerCount < numberOfVersions));
        }
    }
}
