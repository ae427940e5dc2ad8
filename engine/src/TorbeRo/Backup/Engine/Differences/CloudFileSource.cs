using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// A local file backed up block by block to an account.
    /// </summary>
    public class CloudFileSource
    {
        public string FilePath { get; set; }
        public BaseConnection ConnectionInfo { get; set; }

        /// <summary>
        /// Its page size follows its size; its differential versions are kept under its path.
        /// </summary>
        public DifferentialFileInfo GetDifferentialFileInfo()
        {
            return new DifferentialFileInfo { PageSize = IDifferenceScanner.CalculateDifferencesPageSize(new FileMetadataReader(FilePath).GetSize()), DifferentialVersions = FilePath };
        }
    }
}
