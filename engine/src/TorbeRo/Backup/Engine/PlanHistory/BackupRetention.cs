using System;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// The retention rule of file, SQL Server, Exchange and PostgreSQL backups: the newest backup is kept (unless
    /// deleteLastVersion, then only while it is not older than the retention time); an older one is kept while fewer
    /// than RetentionNumberOfVersions backups are newer (0: no limit) and it is not older than RetentionTime (zero: no limit).
    /// </summary>
    public static class BackupRetention
    {
        public static bool IsKept(int newerCount, DateTime timeUtc, IExchangeSettings settings)
        {
            return IsKept(newerCount, timeUtc, settings.RetentionNumberOfVersions, settings.RetentionTime, false);
        }

        public static bool IsKept(int newerCount, DateTime timeUtc, int numberOfVersions, TimeSpan retentionTime, bool deleteLastVersion)
        {
            bool young = retentionTime <= TimeSpan.Zero || DateTime.UtcNow - timeUtc <= retentionTime;
            return (newerCount == 0 && !deleteLastVersion) || (young && (numberOfVersions <= 0 || newerCount < numberOfVersions));
        }
    }
}
