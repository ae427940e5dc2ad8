namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The page size of a file's block-level backup and the key of its differential versions in the plan history.
    /// </summary>
    public class DifferentialFileInfo
    {
        public int PageSize { get; set; }
        public string DifferentialVersions { get; set; }
    }
}
