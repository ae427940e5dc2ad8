/*
 * Holds a backup browser and the checked plan items, and reports the checked restore versions and
 * whether anything is checked.
 */
using TorbeRo.Backup.Engine.Plan;

public interface IPlanSelection
{
    BackupBrowser Browser { get; set; }

    PlanItems CheckedPlanItems { get; set; }

    System.Collections.Generic.List<RestoreVersion> CheckedPlanVersions { get; }

    bool IsAnyChecked { get; }
}
