using System;
using System.Globalization;
using System.IO;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.MSSQL
{
    /// <summary>
    /// The name of a database's backup file: "database_Full_yyyyMMddHHmmss.bak" (Diff, Log), the database name made safe
    /// for a file name. The same database, type and time always give the same name.
    /// </summary>
    public static class BackupFileNamer
    {
        public static string GetFileName(string database, BackupType type, DateTime time)
        {
            string safe = database;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                safe = safe.Replace(c, '_');
            }
            string kind = type == BackupType.Diff ? "Diff" : type == BackupType.Tlog ? "Log" : "Full";
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2:yyyyMMddHHmmss}.bak", safe, kind, time);
        }
    }
}
