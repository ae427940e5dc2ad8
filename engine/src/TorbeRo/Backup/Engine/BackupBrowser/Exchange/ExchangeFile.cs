using System;

namespace TorbeRo.Backup.Engine.BackupBrowser.Exchange
{
    /// <summary>
    /// A stored file of an Exchange backup (data file, log, checkpoint or metadata): its history path and version time.
    /// </summary>
    public class ExchangeFile
    {
        public DateTime DateModifiedUTC { get; set; }
        public string HistoryPath { get; set; }
    }
}
