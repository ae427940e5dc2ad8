using System;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// The retention rule of SQL Server, Exchange and PostgreSQL backups: the newest backup is always kept; an older one is
    /// kept while fewer than RetentionNumberOfVersions backups are newer (0: no limit) and it is not older than
    /// RetentionTime (zero: no limit).
    /// </summary>
    public static class BackupRetention
    {
        public static bool IsKept(int newerCount, DateTime timeUtc, IExchangeSettings settings)
        {
            return newerCount == 0 || ((settings.RetentionNumberOfVersions <= 0 || newerCount < settings.RetentionNumberOfVersions)
                && (settings.RetentionTime <= TimeSpan.Zero || DateTime.UtcNow - timeUtc <= settings.RetentionTime));
        }
    }
}
