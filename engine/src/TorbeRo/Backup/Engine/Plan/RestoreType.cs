namespace TorbeRo.Backup.Engine.Plan
{
    public enum RestoreType
    {
        Whole,
        PerFilesInFolder,
        RestoreTo,
        PointInTime,
        /// <summary>
        /// Default and ToPointInTime are aliases of Whole and PointInTime.
        /// </summary>
        Default = Whole,
        ToPointInTime = PointInTime
    }
}
