using System;

namespace TorbeRo.Backup.Engine.PostgreSQL
{
    /// <summary>
    /// A file of a PostgreSQL backup: the stored version (its history path and modification time).
    /// </summary>
    public class PostgreSQLFile
    {
        public long DatabaseID { get; set; }
        public DateTime DateModifiedUTC { get; set; }
        public string HistoryPath { get; set; }
    }
}
