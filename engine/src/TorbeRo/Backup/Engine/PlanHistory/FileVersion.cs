using System;

namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// One stored version of a file: the object under Key in the account's storage.
    /// </summary>
    public class FileVersion : BackupFileBase, IDestinationObject
    {
        public long DBId { get; set; }
        public Guid AccountID { get; set; }
        public string HistoryPath { get; set; }
        public DateTime ModifyDateUTC { get; set; }
        public long CompressedSize { get; set; }
        public long? OriginalSize { get; set; }
        public bool IsCompressed { get; set; }
        public bool IsEncrypted { get; set; }
        public string Key { get; set; }
        public DateTime UploadDateUTC { get; set; }
    }
}
