namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// ALL backs up every file; Include only the files that match the filters; Exclude all but them.
    /// </summary>
    public enum FilterTypes
    {
        ALL,
        Include,
        Exclude,
        NoFilter = ALL
    }
}
