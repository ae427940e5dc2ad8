namespace TorbeRo.Backup.Engine.Plan
{
    public enum DeletePlan
    {
        Keep,
        DeletedAfterRun,
        Never = Keep,
        DeleteAfterRun = DeletedAfterRun,
        Immediately = DeletedAfterRun,
        /// <summary>
        /// Aliases share values, and implicit numbering resumes after Immediately, so
        /// WhenRestoreSucceeds is 2.
        /// </summary>
        WhenRestoreSucceeds,
        WhenRestoreFails,
        WhenRestoreCompletes
    }
}
