using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// A finished upload: the local file it read and the version it stored (null when it failed).
    /// </summary>
    public class UploadResult
    {
        private readonly string source;

        public UploadResult(string source, FileVersion version)
        {
            this.source = source;
            Version = version;
        }

        public FileVersion Version { get; private set; }

        public string GetSource() { return source; }
    }
}
