using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A SQL Server backup plan: the instance's databases (all, user, system or the named ones), backed up into a local
    /// folder and then uploaded.
    /// </summary>
    public class BackupDatabasePlan : BaseBackupPlan, IExchangeSettings
    {
        public string InstanceName { get; set; }
        public DatabaseSelectionType DatabaseSelectionType { get; set; }
        public List<string> Databases { get; set; } = new List<string>();
        public bool WindowsAuthentication { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool Verify { get; set; }
        public bool CopyOnly { get; set; }
        public string CopyFullToAnotherLocation { get; set; }
        public bool SavePlanInCloud { get; set; }

        // The SQL Server plan wizard: the simple or advanced recurring schedule, and the differential and log schedules.
        public bool IsSimpleSchedule { get; set; }
        public TorbeRo.Base.Schedule.ScheduleSettings ScheduleDiff { get; set; } = new TorbeRo.Base.Schedule.ScheduleSettings();
        public TorbeRo.Base.Schedule.ScheduleSettings ScheduleTLog { get; set; } = new TorbeRo.Base.Schedule.ScheduleSettings();
    }
}
