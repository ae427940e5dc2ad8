namespace TorbeRo.Backup.Engine.Plan
{
    public enum DatabaseSelectionType
    {
        AllDatabases,
        UserDatabases,
        SystemDatabases,
        Specific,
        /// <summary>
        /// An alias: SelectedDatabases has the same value as Specific.
        /// </summary>
        SelectedDatabases = Specific
    }
}
