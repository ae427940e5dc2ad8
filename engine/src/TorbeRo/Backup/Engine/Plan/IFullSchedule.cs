namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A plan with full backups on a schedule: when a differential grows past a share of the full one, a full is made.
    /// </summary>
    public interface IFullSchedule
    {
        bool ForceFullApplyDiffSizeCondition { get; }
        int ForceFullDiffSizeCondition { get; }
    }
}
