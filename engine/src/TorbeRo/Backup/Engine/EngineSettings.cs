using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Backup.Engine.Utils.Options;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The engine's settings: the storage accounts, the notification and proxy settings. One
    /// instance per settings folder, kept in the folder's settings file (XML).
    /// </summary>
    public class EngineSettings
    {
        public const string ProductName = "TorbeRo Backup";
        public const string SupportEmail = "support@localhost";
        public const string ProductID = "TorbeRoBackup";
        public const string ZipLogFilename = "Logs.zip";
        public static string OnlineHelpUrl = "http://localhost/help";

        private static readonly System.Threading.ManualResetEvent uiInitialized = new System.Threading.ManualResetEvent(false);

        public static bool IsUIInitialized()
        {
            return uiInitialized.WaitOne(0);
        }

        /// <summary>
        /// The console's window is up: engine events may touch it from now on.
        /// </summary>
        public static void UIInitWaitNoMoreRequired()
        {
            uiInitialized.Set();
        }

        public static void WaitForUIInitialization()
        {
            uiInitialized.WaitOne();
        }

        private static string defaultSettingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductName);
        private static EngineSettings instance;

        /// <summary>
        /// The folder that holds accounts, options, plans and plan status. Setting it drops the
        /// loaded settings, so the next use reads the new folder.
        /// </summary>
        public static string DefaultSettingsFolder
        {
            get { return defaultSettingsFolder; }
            set
            {
                defaultSettingsFolder = value;
                instance = null;
            }
        }

        public static string FileName
        {
            get { return Path.Combine(DefaultSettingsFolder, "enginesettings.xml"); }
        }

        public static EngineSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    Load();
                }
                return instance;
            }
        }

        public static void Load()
        {
            if (File.Exists(FileName))
            {
                using (FileStream stream = File.OpenRead(FileName))
                {
                    instance = (EngineSettings)new XmlSerializer(typeof(EngineSettings)).Deserialize(stream);
                }
            }
            else
            {
                instance = new EngineSettings();
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(DefaultSettingsFolder);
            using (FileStream stream = File.Create(FileName))
            {
                new XmlSerializer(typeof(EngineSettings)).Serialize(stream, Instance);
            }
        }

        public List<BaseConnection> Accounts { get; set; } = new List<BaseConnection>();

        public GlobalNotificationSettings NotificationSettings { get; set; } = new GlobalNotificationSettings();

        public ProxySettings Proxer { get; set; } = new ProxySettings();

        public BaseConnection GetAccountByID(Guid id)
        {
            return Accounts.Find(a => a.ID == id);
        }

        /// <summary>
        /// Adds the account, or puts it in the place of the stored account with its ID when
        /// replace is true.
        /// </summary>
        public void UpdateAccounts(BaseConnection account, bool replace)
        {
            int index = Accounts.FindIndex(a => a.ID == account.ID);
            if (index < 0)
            {
                Accounts.Add(account);
            }
            else if (replace)
            {
                Accounts[index] = account;
            }
        }

        public void DeleteAccount(BaseConnection account)
        {
            Accounts.RemoveAll(a => a.ID == account.ID);
        }

        /// <summary>
        /// Display names are unique; they are compared ignoring case.
        /// </summary>
        public BaseConnection GetAccountByDisplayName(string displayName)
        {
            return Accounts.Find(a => string.Equals(a.DisplayName, displayName, StringComparison.OrdinalIgnoreCase));
        }

        public BaseConnection GetFileSystemConnection()
        {
            return Accounts.Find(a => a is FileSystemConnection);
        }

        /// <summary>
        /// Raised by the console after it has added an account and saved the settings.
        /// </summary>
        public static event EventHandler AccountAdded;

        public static void RaiseAccountAdded(BaseConnection account)
        {
            if (AccountAdded != null)
            {
                AccountAdded(account, EventArgs.Empty);
            }
        }

        // The plan runner's members.

        public const string ProductAlias = "TorbeRo";

        public static string UISettings
        {
            get { return Path.Combine(DefaultSettingsFolder, "uisettings.xml"); }
        }

        public static string TaskSchedulerLogFileName
        {
            get { return Path.Combine(DefaultSettingsFolder, "Logs", "scheduler.log"); }
        }

        public static string GetEngineVersion()
        {
            return typeof(EngineSettings).Assembly.GetName().Version.ToString();
        }

        public int LogInMemoryEventListSize { get; set; } = 1000;
        public TorbeRo.Base.LoggingLevel LoggingLevel { get; set; } = TorbeRo.Base.LoggingLevel.High;
        public System.Diagnostics.ProcessPriorityClass Priority { get; set; } = System.Diagnostics.ProcessPriorityClass.Normal;
        public bool PreventSleepMode { get; set; }
        public long MemoryManagerMaxMemoryUsage { get; set; } = 256L * 1024 * 1024;
        public long MemoryManagerMaxDiskUsage { get; set; } = 1024L * 1024 * 1024;
        public string MemoryManagerTemporaryFolder { get; set; } = Path.GetTempPath();
        public List<NetworkCredentialsSettings> NetworkShares { get; set; } = new List<NetworkCredentialsSettings>();
        public string MBSUser { get; set; }
        public string MBSPassword { get; set; }
        public bool DefaultRetentionDeleteLastVersion { get; set; }
        /// <summary>The Exchange databases are typed in by hand instead of listed from the server.</summary>
        public bool ExchangeManualMode { get; set; }
        [XmlIgnore]
        public TimeSpan DefaultRetentionTime { get; set; } = TimeSpan.MaxValue;

        [XmlElement("DefaultRetentionTime")]
        public long DefaultRetentionTimeTicks
        {
            get { return DefaultRetentionTime.Ticks; }
            set { DefaultRetentionTime = new TimeSpan(value); }
        }

        /// <summary>
        /// The versions of a file a plan that uses the default retention keeps; int.MaxValue keeps all.
        /// </summary>
        public int DefaultRetentionNumberOfVersions { get; set; } = int.MaxValue;
        public string LogRequestCountersOnExit { get; set; }
        public int UploadQueueMaximumItemsIn { get; set; } = 1000;
        public int UploadQueueItemsOnContinue { get; set; } = 500;

        [XmlIgnore]
        public TimeSpan InstantBackupInterval { get; set; } = TimeSpan.FromMinutes(15);

        [XmlIgnore]
        public TimeSpan InstantBackupNotificationInterval { get; set; } = TimeSpan.FromHours(24);

        public List<NetworkCredentialsSettings> GetSortedNetworkShares()
        {
            List<NetworkCredentialsSettings> shares = new List<NetworkCredentialsSettings>(NetworkShares);
            shares.Sort((a, b) => string.CompareOrdinal(a.Path, b.Path));
            return shares;
        }

        /// <summary>
        /// The certificate check of the storage connections; the stand-in storage has none.
        /// </summary>
        public void SslCertificateSubscribe()
        {
        }

        /// <summary>
        /// The bandwidth limit of the run's transfers: each transfer waits out the limit that holds when it ends, from the
        /// settings the run loaded (WaitForBandwidth).
        /// </summary>
        public void EnableBandwidthWatcher()
        {
        }

        // What the console reads at its start: the backup service's name, the log file.
        public const string ServiceName = "TorbeRoBackupService";

        public string LoggingPath { get; set; }

        public string ConsoleLogFilePath
        {
            get { return Path.Combine(LoggingPath ?? Path.Combine(DefaultSettingsFolder, "Logs"), "Console.log"); }
        }

        public void SetDefaultLoggingPath()
        {
            LoggingPath = Path.Combine(DefaultSettingsFolder, "Logs");
        }

        /// <summary>
        /// Makes the settings folder (after settings were copied into it) and drops the loaded
        /// settings, so the next use reads them from there.
        /// </summary>
        public static void UpdateDefaultSettingsFolder()
        {
            Directory.CreateDirectory(DefaultSettingsFolder);
            instance = null;
        }

        // The SQL Server plans' local folder: database backups are written there before their upload.

        public string MSSQLLocalFolder { get; set; } = Path.Combine(DefaultSettingsFolder, "MSSQL");

        public string GetMSSQLLocalFolder(string instance)
        {
            string folder = Path.Combine(MSSQLLocalFolder, string.Join("_", instance.Split(Path.GetInvalidFileNameChars())));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Connects the network share the folder is on (one of NetworkShares, by the start of its path); a local folder needs none.
        /// </summary>
        public void FindShareAndConnect(string folder)
        {
            NetworkShareMapper.Map(NetworkShares.FindAll(s => !string.IsNullOrEmpty(s.Path) && folder.StartsWith(s.Path, StringComparison.OrdinalIgnoreCase)));
        }

        // The bandwidth options, the Glacier folder prefixes and the block-level chunk size.

        public const string S3FolderPrefix = "TRB$";
        public const string S3EncryptedFolderPrefix = "TRE$";
        public long ChunkSize { get; set; } = 10 * 1024 * 1024;
        public TorbeRo.Base.Schedule.BandwidthSettings Bandwidth { get; set; } = new TorbeRo.Base.Schedule.BandwidthSettings();
        public bool UseBandwidthSchedule { get; set; }
        public List<TorbeRo.Base.Schedule.BandwidthSchedule> BandwidthSchedule { get; set; } = new List<TorbeRo.Base.Schedule.BandwidthSchedule>();

        /// <summary>
        /// Holds a transfer of that many bytes until it has taken as long as the limit in force allows (the first
        /// schedule that holds now, when schedules are used; else the general limits).
        /// </summary>
        public void WaitForBandwidth(bool local, long bytes, TimeSpan spent)
        {
            TorbeRo.Base.Schedule.BandwidthSchedule schedule = UseBandwidthSchedule ? BandwidthSchedule.Find(s => s.IsActive(DateTime.Now)) : null;
            long limit = (schedule != null ? schedule.Bandwidth : Bandwidth).GetBytesPerSecond(local);
            TimeSpan due = limit > 0 ? TimeSpan.FromSeconds((double)bytes / limit) - spent : TimeSpan.Zero;
            if (due > TimeSpan.Zero)
            {
                System.Threading.Thread.Sleep(due);
            }
        }
    }
}
