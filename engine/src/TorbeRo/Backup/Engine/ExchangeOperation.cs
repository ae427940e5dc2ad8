using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.WindowsServer;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The upload of one version into an account: the source (a local file, or a version held by
    /// another account) is packed as the settings say, stored under its key and recorded in the
    /// account's history. Settings with differential upload (a file plan's, or an engine's options) store a
    /// local file that has a full version as a differential version (its pages changed since that version,
    /// see DifferentialVersion) unless the run is a full one, the full-backup schedule came due since that
    /// version, or the size condition is on and the differential version is larger than its share of it.
    /// </summary>
    public class ExchangeOperation : BackupEntry
    {
        private readonly UsageSnapshot target;
        private readonly IBackupFileSettings settings;
        private readonly DateTime modifiedUtc;
        private string key;

        public ExchangeOperation(UsageSnapshot target, IBackupFileSettings settings, string historyPath, DateTime modifiedUtc)
        {
            this.target = target;
            this.settings = settings;
            this.modifiedUtc = modifiedUtc;
            HistoryPath = historyPath;
        }

        /// <summary>
        /// A version of another account to copy instead of a local file, and the password it is encrypted with.
        /// </summary>
        public FileVersion SourceVersion { get; set; }

        public string SourcePassword { get; set; }

        public DateTime GetModifiedDateUtc() { return modifiedUtc; }

        /// <summary>
        /// The link to the stored object.
        /// </summary>
        public string GetUrl()
        {
            return key == null ? null : target.Storage.GetUrl(key);
        }

        public override void Run()
        {
            Kind = EngineEventKind.InProgress;
            string fetched = null;
            string packed = null;
            try
            {
                string source = SourcePath;
                if (SourceVersion != null)
                {
                    fetched = Path.GetTempFileName();
                    DifferentialVersion.Fetch(SourceVersion, SourcePassword, fetched);
                    source = fetched;
                    Length = new FileInfo(fetched).Length;
                }
                IFullSchedule plan = SourceVersion == null ? settings as IFullSchedule : null;
                DifferentialFileInfo differential = plan != null && plan.UseDifferentialUpload ? new CloudFileSource { FilePath = SourcePath }.GetDifferentialFileInfo() : null;
                FileVersion full = differential != null ? GetFullVersion(plan) : null;
                List<uint> pages = new List<uint>();
                if (full != null)
                {
                    fetched = Path.GetTempFileName();
                    DifferentialVersion.Fetch(full, settings.EncryptionPassword, fetched);
                    string written = DifferentialVersion.Write(fetched, full, source, differential.PageSize, pages);
                    long fullSize = new FileInfo(fetched).Length;
                    System.IO.File.Delete(fetched);
                    source = fetched = written;
                    if (plan.ForceFullApplyDiffSizeCondition && new FileInfo(written).Length * 100 > fullSize * plan.ForceFullDiffSizeCondition)
                    {
                        source = SourcePath;
                        full = null;
                    }
                }
                bool encrypt = settings.UseEncryption && !string.IsNullOrEmpty(settings.EncryptionPassword);
                packed = StoredObjectFormat.Pack(source, settings.UseCompression, encrypt ? settings.EncryptionPassword : null);
                key = StoredObjectFormat.MakeKey(HistoryPath, modifiedUtc, settings.UseCompression, encrypt, full != null);
                target.Storage.Put(key, packed);
                TransferredSize = new FileInfo(packed).Length;
                target.AddVersion(HistoryPath, modifiedUtc, Length, TransferredSize, settings.UseCompression, encrypt, key);
                if (differential != null)
                {
                    target.Connection.PlanHistory.Record(differential.DifferentialVersions, full == null ? null : pages);
                }
                Kind = EngineEventKind.Completed;
            }
            catch (Exception e)
            {
                Error = e;
                Kind = EngineEventKind.Error;
            }
            finally
            {
                foreach (string temp in new[] { fetched, packed })
                {
                    if (temp != null && System.IO.File.Exists(temp))
                    {
                        System.IO.File.Delete(temp);
                    }
                }
            }
        }

        /// <summary>
        /// The last full version of the file to store the differential version against (for a system image file, of
        /// the same file in the machine's images, each of which has its own folder); null where a full version is to
        /// be stored.
        /// </summary>
        private FileVersion GetFullVersion(IFullSchedule plan)
        {
            string inImage = SystemImagePathHelper.GetPathInImage(HistoryPath);
            IEnumerable<TorbeRo.Backup.Engine.PlanHistory.File> files = inImage == null ? new[] { target.FindFile(HistoryPath) }.AsEnumerable()
                : target.GetFilesUnder(HistoryPathHelper.SystemImageFolderName).Where(f => SystemImagePathHelper.GetPathInImage(f.Path) == inImage);
            FileVersion full = files.Where(f => f != null).SelectMany(f => f.Versions).LastOrDefault(v => !StoredObjectFormat.IsDifferential(v.Key));
            if (full == null || plan.RuntimeForceFullBackup)
            {
                return null;
            }
            DateTime due = BasePlan.GetNextRunTime(plan.ForceFullSchedule, full.UploadDateUTC.ToLocalTime());
            return due != DateTime.MinValue && due <= DateTime.Now ? null : full;
        }
    }
}
