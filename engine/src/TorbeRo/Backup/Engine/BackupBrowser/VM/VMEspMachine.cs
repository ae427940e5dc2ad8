using System;
using System.Collections.Generic;
using System.Linq;

namespace TorbeRo.Backup.Engine.BackupBrowser.VM
{
    /// <summary>
    /// A backed-up machine: its name (the relative path under its server's folder) and its stored files. Each backup
    /// stores every file of the machine with the backup's time as its modification time.
    /// </summary>
    public class VMEspMachine
    {
        public string RelativePath { get; set; }
        public List<TorbeRo.Backup.Engine.PlanHistory.File> Files { get; } = new List<TorbeRo.Backup.Engine.PlanHistory.File>();

        /// <summary>
        /// The files of the last backup made at or before the date (any date before year 2: the last backup); null if
        /// there is none.
        /// </summary>
        public VMFileSet GetFilesByDate(DateTime date)
        {
            DateTime utc = date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date;
            List<DateTime> times = Files.SelectMany(f => f.Versions).Select(v => v.ModifyDateUTC).Where(t => utc.Year < 2 || t <= utc).ToList();
            if (times.Count == 0)
            {
                return null;
            }
            DateTime time = times.Max();
            VMFileSet result = new VMFileSet();
            result.Files.AddRange(Files.Where(f => f.GetVersionByDate(time) != null).Select(f => new VMFile { HistoryPath = f.Path, DateModifiedUTC = time }));
            return result;
        }
    }
}
