using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// Which files of a plan's folders are backed up: file masks such as *.doc.
    /// </summary>
    public class FilesFilter
    {
        public FilterTypes FilterType { get; set; }
        public List<string> Filters { get; set; } = new List<string>();
        public bool IncludeSystemAndHidden { get; set; }
    }
}
