using System;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// The retention of SQL Server, Exchange and PostgreSQL plans: the newest backups kept (0: all) and how long (zero: for ever).
    /// </summary>
    public interface IExchangeSettings
    {
        int RetentionNumberOfVersions { get; }
        TimeSpan RetentionTime { get; }
    }
}
