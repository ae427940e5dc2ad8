namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// The block-level settings of an upload (a file plan's, or the options an engine hands in): differential versions,
    /// and the full versions made on a full run, on the full-backup schedule, and when a differential grows past a
    /// share of the full one.
    /// </summary>
    public interface IFullSchedule
    {
        bool ForceFullApplyDiffSizeCondition { get; }
        int ForceFullDiffSizeCondition { get; }
        bool UseDifferentialUpload { get; }
        bool RuntimeForceFullBackup { get; }
        TorbeRo.Base.Schedule.ScheduleSettings ForceFullSchedule { get; }
    }
}
