namespace TorbeRo.Backup.Engine.PlanHistory
{
    /// <summary>
    /// A stored version that retention removes.
    /// </summary>
    public class FileToDelete
    {
        public FileToDelete(FileVersion version)
        {
            Version = version;
        }

        public FileVersion Version { get; private set; }

        public string Path
        {
            get { return Version.HistoryPath; }
        }
    }
}
