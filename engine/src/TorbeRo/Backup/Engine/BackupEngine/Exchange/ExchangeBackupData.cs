using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TorbeRo.Backup.Engine.BackupBrowser.Exchange;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Backup.Engine.WebService;

namespace TorbeRo.Backup.Engine.BackupEngine.Exchange
{
    /// <summary>
    /// The description (metadata) of one Exchange database's backup: its stored files; during the run also its upload
    /// operations and VSS components. It succeeded when its paths were found and every upload completed.
    /// </summary>
    public class ExchangeBackupData
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to read this back from the
        /// metadata.
        /// </summary>
        public ExchangeBackupData()
        {
        }

        public ExchangeBackupData(string database, string storageGroup)
        {
            DatabaseName = database;
            StorageGroupName = storageGroup;
        }

        public string HostName { get; set; }
        public bool Compressed { get; set; }
        public bool Encrypted { get; set; }
        public DateTime CreateDateUTC { get; set; }
        public string DatabaseName { get; set; }
        public string StorageGroupName { get; set; }
        public List<ExchangeFile> Files { get; set; } = new List<ExchangeFile>();
        public bool PathNotFoundError { get; set; }
        public bool MetadataIsBackedUp { get; set; }

        /// <summary>
        /// XmlIgnore members exist only during the run; after deserialization they are empty or
        /// false.
        /// </summary>
        [XmlIgnore]
        public List<ExchangeOperation> Operations { get; } = new List<ExchangeOperation>();

        [XmlIgnore]
        public bool VSSCompleteCalled { get; set; }

        [XmlIgnore]
        public List<IVssComponent> VSSComponents { get; } = new List<IVssComponent>();

        [XmlIgnore]
        public bool Success
        {
            // TrueForAll is true on an empty list, so with no operations only PathNotFoundError
            // decides the result.
            get { return !PathNotFoundError && Operations.TrueForAll(o => o.Kind == EngineEventKind.Completed); }
        }

        public void AddDataFile(ExchangeFile file)
        {
            Files.Add(file);
        }

        public ExchangeDatabaseBackupInfo GetNotificationExchangeBackupInfo()
        {
            // FilesCopied counts every operation, including ones that did not complete.
            return new ExchangeDatabaseBackupInfo { DatabaseName = DatabaseName, StorageGroupName = StorageGroupName, FilesCopied = Operations.Count, Success = Success };
        }
    }
}
