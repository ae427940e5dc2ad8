using System;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Utils.Report;

namespace TorbeRo.Backup.BackupService
{
    /// <summary>
    /// A record of a plan's history: an operation on a file (or a command), when, and its error
    /// message (null when it went well).
    /// </summary>
    public class ErrorEvent
    {
        public ErrorEvent(BaseConnection account, string message, OperationTypes operation, string file, long size, Guid planId, DateTime time, int attempt)
        {
            AccountID = account == null ? Guid.Empty : account.ID;
            Message = message;
            Operation = operation;
            File = file;
            Size = size;
            PlanID = planId;
            VersionTime = time;
        }

        /// <summary>
        /// The record of an upload (or a download, when the entry brings a version back).
        /// </summary>
        public ErrorEvent(BackupEntry entry, string message)
            : this(null, message, entry is ExchangeOperation ? OperationTypes.Copy : OperationTypes.Download, entry.GetPath(), entry.TransferredSize, Guid.Empty,
                entry is ExchangeOperation ? ((ExchangeOperation)entry).GetModifiedDateUtc() : DateTime.UtcNow, 0)
        {
        }

        /// <summary>
        /// The record of a version that retention deleted.
        /// </summary>
        public ErrorEvent(FileToDelete deleted)
            : this(null, null, OperationTypes.Delete, deleted.Path, deleted.Version.CompressedSize, Guid.Empty, deleted.Version.ModifyDateUTC, 0)
        {
        }

        public Guid AccountID { get; set; }
        public Guid PlanID { get; set; }
        public OperationTypes Operation { get; set; }
        public string Message { get; set; }
        public string File { get; set; }
        public long Size { get; set; }

        /// <summary>
        /// The time of the version concerned (of the operation, for a command).
        /// </summary>
        public DateTime VersionTime { get; set; }
    }
}
