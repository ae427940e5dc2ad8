using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A system image backup plan: the volumes to image, and the folder the image is written to before it is stored
    /// (empty: a temporary folder).
    /// </summary>
    public class BackupSystemImagePlan : BaseBackupPlan
    {
        public List<string> BackupSubjects { get; set; } = new List<string>();
        public string TargetPath { get; set; }

        // The system image wizard: the kind of target, whether the plan is kept in the cloud.
        public TorbeRo.Backup.Engine.WindowsServer.WindowsBackupTargets BackupTarget { get; set; }
        public bool SavePlanInCloud { get; set; }
    }
}
