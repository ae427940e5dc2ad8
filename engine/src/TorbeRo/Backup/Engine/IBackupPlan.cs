using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The retention settings of a backup plan: versions and their age to keep, and the delay before a purge.
    /// </summary>
    public interface IBackupPlan
    {
        bool RetentionUseDefaultSettings { get; set; }
        int RetentionNumberOfVersions { get; set; }
        TimeSpan RetentionTime { get; set; }
        bool RetentionDeleteLastVersion { get; set; }
        TimeSpan RetentionDelay { get; set; }
    }
}
