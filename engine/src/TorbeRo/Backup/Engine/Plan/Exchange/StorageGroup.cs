namespace TorbeRo.Backup.Engine.Plan.Exchange
{
    public class StorageGroup
    {
        public string Name { get; set; }
        public string LogPath { get; set; }

        // The Exchange plan wizard: a storage group and whether it is clustered.
        public bool IsClustered { get; set; }

        public StorageGroup()
        {
        }

        public StorageGroup(string name, bool isClustered)
        {
            Name = name;
            IsClustered = isClustered;
        }
    }
}
