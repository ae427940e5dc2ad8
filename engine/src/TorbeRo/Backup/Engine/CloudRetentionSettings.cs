namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// A plan whose stored versions may be deleted some days after their file was deleted locally.
    /// </summary>
    public interface CloudRetentionSettings
    {
        bool DeleteCloudVersionIfDeletedLocally { get; set; }
        int DeleteIfDeletedLocallyAfter { get; set; }
    }
}
