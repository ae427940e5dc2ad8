using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// One file of a block-level backup plan, with the local copy of its last backed-up version.
    /// </summary>
    public class BackupPlan : CloudFileSource
    {
        public string OldFilePath { get; set; }
        public BackupPlanOptions PlanOptions { get; set; } = new BackupPlanOptions();
        public FileDescription FileDescrEx { get; set; } = new FileDescription();

        public T As<T>() where T : class
        {
            return this as T;
        }
    }
}
