using System;
using System.IO;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The upload of one version into an account: the source (a local file, or a version held by
    /// another account) is packed as the settings say, stored under its key and recorded in the
    /// account's history.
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

        public StorageAccess SourceStorage { get; set; }

        public string SourcePassword { get; set; }

        public DateTime GetModifiedDateUtc() { return modifiedUtc; }

        public string GetPath() { return HistoryPath; }

        /// <summary>
        /// The link to the stored object.
        /// </summary>
        public string O()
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
                    packed = Path.GetTempFileName();
                    SourceStorage.Get(SourceVersion.Key, packed);
                    fetched = Path.GetTempFileName();
                    StoredObjectFormat.Unpack(packed, fetched, SourceVersion.IsCompressed, SourceVersion.IsEncrypted, SourcePassword);
                    System.IO.File.Delete(packed);
                    source = fetched;
                    Length = new FileInfo(fetched).Length;
                }
                bool encrypt = settings.UseEncryption && !string.IsNullOrEmpty(settings.EncryptionPassword);
                packed = StoredObjectFormat.Pack(source, settings.UseCompression, encrypt ? settings.EncryptionPassword : null);
                key = StoredObjectFormat.MakeKey(HistoryPath, modifiedUtc, settings.UseCompression, encrypt);
                target.Storage.Put(key, packed);
                TransferredSize = new FileInfo(packed).Length;
                target.AddVersion(HistoryPath, modifiedUtc, Length, TransferredSize, settings.UseCompression, encrypt, key);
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
    }
}
