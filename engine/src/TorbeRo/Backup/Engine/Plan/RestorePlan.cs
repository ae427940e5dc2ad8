using System;
using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A restore of files: the items (folders or files, at the point in time) or the exact versions,
    /// to Destination or to their first place.
    /// </summary>
    public class RestorePlan : BaseRestorePlan
    {
        public string Destination { get; set; }
        public PlanItems Items { get; set; } = new PlanItems();
        public List<RestoreVersion> Versions { get; set; } = new List<RestoreVersion>();
        public bool OnlyNewFiles { get; set; }
        public bool RenameExistingFilesBeforeOverride { get; set; }
        public bool RestoreToOriginalLocation { get; set; }
        public bool SkipExistingFiles { get; set; }
    }
}
