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
