using TorbeRo.Backup.Engine.Utils;

namespace TorbeRo.Backup.Engine.Providers
{
    /// <summary>
    /// An Exchange database as a component of the Exchange VSS writer ("storage group\database", or the database alone).
    /// </summary>
    public class VssWriterComponent : IVssComponent
    {
        public const string ExchangeWriter = "Microsoft Exchange Writer";

        public VssWriterComponent(string storageGroup, string database)
        {
            Name = string.IsNullOrEmpty(storageGroup) ? database : storageGroup + "\\" + database;
        }

        public string Writer { get { return ExchangeWriter; } }

        public string Name { get; private set; }
    }
}
