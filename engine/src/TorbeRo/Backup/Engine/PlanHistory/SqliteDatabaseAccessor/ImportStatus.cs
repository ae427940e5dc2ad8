namespace TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor
{
    /// <summary>
    /// The state of an import job of a plan that sends its data on a device.
    /// </summary>
    public enum ImportStatus
    {
        ImportedDataToDevice,
        WaitForImportMorePackets,
        WaitForCompletion,
        AbortImport,
        // The states the plan wizard shows.
        Monitoring,
        Cancelled,
        Done,
        MaxAllowedJobsReached
    }
}
