namespace TorbeRo.Backup.Engine.Plan.Exchange
{
    public class StorageGroup
    {
        public string Name { get; set; }
        public string LogPath { get; set; }
    }
}
