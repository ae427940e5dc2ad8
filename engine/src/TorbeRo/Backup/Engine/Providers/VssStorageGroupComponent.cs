using TorbeRo.Backup.Engine.Utils;

namespace TorbeRo.Backup.Engine.Providers
{
    /// <summary>
    /// An Exchange storage group (its logs) as a component of the Exchange VSS writer.
    /// </summary>
    public class VssStorageGroupComponent : IVssComponent
    {
        public VssStorageGroupComponent(string storageGroup)
        {
            Name = storageGroup;
        }

        public string Writer { get { return VssWriterComponent.ExchangeWriter; } }

        public string Name { get; private set; }
    }
}
