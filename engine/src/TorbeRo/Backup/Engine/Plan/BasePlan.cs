using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Base.Schedule;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A plan as kept in the settings folder (one XML file each, see PlanStore). Every plan class
    /// is listed here so the file can hold it.
    /// </summary>
    [XmlInclude(typeof(BaseBackupPlan))]
    [XmlInclude(typeof(Plan))]
    [XmlInclude(typeof(BaseGarneVioPlan))]
    [XmlInclude(typeof(RestorePlan))]
    [XmlInclude(typeof(BackupDatabasePlan)), XmlInclude(typeof(BackupPostgreSQLPlan)), XmlInclude(typeof(BackupSystemImagePlan))]
    [XmlInclude(typeof(GarneVioPlan)), XmlInclude(typeof(Cloud2GarneVioPlan)), XmlInclude(typeof(Exchange.BackupExchangePlan))]
    [XmlInclude(typeof(VM.BackupVirtualMachinesESXiPlan)), XmlInclude(typeof(VM.BackupVirtualMachinesHyperVPlan))]
    [XmlInclude(typeof(RestoreDatabasePlan)), XmlInclude(typeof(RestoreDatabaseFilesPlan))]
    [XmlInclude(typeof(VM.RestoreVirtualMachinesESXiPlan))]
    public class BasePlan
    {
        /// <summary>
        /// The plan runner's switches; the runner takes them before the plan ID.
        /// </summary>
        public static string FullParameterSwitch = "-full";
        public static string RestartFailedSwitch = "-restartfailed";
        public static string DiffBackupSwitch = "-diff";
        public static string TLogBackupSwitch = "-tlog";

        public const string RunnerFileName = "BackupPlanRunner.exe";

        private CopyStatus status;

        public Guid ID { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public Guid ConnectionID { get; set; }
        public ScheduleSettings Schedule { get; set; } = new ScheduleSettings();
        public BackupActions Actions { get; set; } = new BackupActions();
        public NotificationSettings Notification { get; set; } = new NotificationSettings();
        public WindowsEventLogNotificationSettings WindowsEventLogNotification { get; set; } = new WindowsEventLogNotificationSettings();
        public bool UseEncryption { get; set; }
        public bool ForceMissedSchedule { get; set; }

        public event EventHandler<PlanChangedEventArgs> PlanChanged;
        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        public void RaisePlanChanged()
        {
            PlanChanged?.Invoke(this, new PlanChangedEventArgs(this));
        }

        public void RaiseStatusChanged()
        {
            StatusChanged?.Invoke(this, new StatusChangedEventArgs());
        }

        /// <summary>
        /// Asks the plan's runner to stop, through the plan's flag; a pause stays in the flag, since
        /// the runner takes a flag that is no longer paused for a resume.
        /// </summary>
        public void Stop()
        {
            PlanFlag flag = PlanFlagStore.Get(ID) ?? new PlanFlag(ID);
            flag.ForceInterrupt = true;
            PlanFlagStore.Save(flag);
        }

        /// <summary>
        /// The next time the schedule runs the plan; DateTime.MinValue when it has none.
        /// </summary>
        public DateTime GetNextRunTime()
        {
            return GetNextRunTime(Schedule, DateTime.Now);
        }

        /// <summary>
        /// The first time after now that the schedule runs; DateTime.MinValue when it has none.
        /// </summary>
        public static DateTime GetNextRunTime(ScheduleSettings s, DateTime now)
        {
            if (s == null || !s.Enabled)
            {
                return DateTime.MinValue;
            }
            if (s.RecurType == RecurType.Once)
            {
                return s.OnceDate > now ? s.OnceDate : DateTime.MinValue;
            }
            for (int day = 0; day < 400; day++)
            {
                DateTime d = now.Date.AddDays(day);
                DateTime t = d.Add(new TimeSpan(s.Hour, s.Minutes, s.Seconds));
                if (t > now && RunsOn(s, d))
                {
                    return t;
                }
            }
            return DateTime.MinValue;
        }

        private static bool RunsOn(ScheduleSettings s, DateTime d)
        {
            switch (s.RecurType)
            {
                case RecurType.Daily:
                    return true;
                case RecurType.Weekly:
                    return s.WeekDays.Contains(d.DayOfWeek);
                case RecurType.DayOfMonth:
                    return d.Day == Math.Min(s.DayOfMonth, DateTime.DaysInMonth(d.Year, d.Month));
                case RecurType.Monthly:
                    if (d.DayOfWeek != s.DayOfWeek)
                    {
                        return false;
                    }
                    int week = (d.Day - 1) / 7;
                    int left = (DateTime.DaysInMonth(d.Year, d.Month) - d.Day) / 7;
                    switch (s.WeekNumber)
                    {
                        case WeekNumber.Last:
                            return left == 0;
                        case WeekNumber.Penultimate:
                            return left == 1;
                        default:
                            return week == (int)s.WeekNumber;
                    }
            }
            return false;
        }

        /// <summary>
        /// The status the plan runner last saved for this plan; null when the plan never ran.
        /// </summary>
        [XmlIgnore]
        public CopyStatus Status
        {
            get
            {
                if (status == null)
                {
                    status = PlanStatus.Load(ID);
                }
                return status;
            }
            set { status = value; }
        }

        public BaseConnection GetActualConnection()
        {
            return EngineSettings.Instance.GetAccountByID(ConnectionID);
        }

        /// <summary>
        /// A copy of the plan under a new ID.
        /// </summary>
        public BasePlan CreatePlanCopy()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(BasePlan));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, this);
                stream.Position = 0;
                BasePlan copy = (BasePlan)serializer.Deserialize(stream);
                copy.ID = Guid.NewGuid();
                return copy;
            }
        }

        /// <summary>
        /// Starts the plan runner for this plan and returns without waiting:
        /// BackupPlanRunner.exe &lt;planId&gt; &lt;settingsFolder&gt;, from the folder of the engine
        /// (under Mono through mono). The runner has no switch for a simulated or lazy run.
        /// </summary>
        public void Start(bool simulate, bool lazy)
        {
            string runner = Path.Combine(Path.GetDirectoryName(typeof(BasePlan).Assembly.Location), RunnerFileName);
            string arguments = string.Format("{0} \"{1}\"", ID, EngineSettings.DefaultSettingsFolder);
            ProcessStartInfo info = new ProcessStartInfo(runner, arguments);
            if (Type.GetType("Mono.Runtime") != null)
            {
                info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1}", runner, arguments));
            }
            info.UseShellExecute = false;
            info.WorkingDirectory = Path.GetDirectoryName(runner);
            Process.Start(info);
        }

        // The plan runner's members.

        public bool SyncBeforeRun { get; set; }

        /// <summary>
        /// Whether the plan runs with no licence in force (a restore of one's own data).
        /// </summary>
        [XmlIgnore]
        public virtual bool IsPlanCanBeRunnedWithoutLicense
        {
            get { return false; }
        }

        /// <summary>
        /// The name of the lock that allows one run of the plan at a time.
        /// </summary>
        public string GetPlanIsRunningMutexPath()
        {
            return "Plan_" + ID;
        }
    }
}
