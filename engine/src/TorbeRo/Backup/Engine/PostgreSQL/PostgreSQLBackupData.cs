using System;
using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.PostgreSQL
{
    /// <summary>
    /// The index of one PostgreSQL backup: the versions of the data directory's files it consists of.
    /// </summary>
    public class PostgreSQLBackupData
    {
        public bool Compressed { get; set; }
        public bool Encrypted { get; set; }
        public DateTime CreateDateUTC { get; set; }
        public List<PostgreSQLFile> Files { get; set; } = new List<PostgreSQLFile>();
        public long CompressedSize { get; set; }
        public long OriginalSize { get; set; }
    }
}
