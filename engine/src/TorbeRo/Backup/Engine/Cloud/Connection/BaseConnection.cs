using System;
using System.Xml.Serialization;

namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// A storage account. Kept in the engine settings file; each subclass is listed here so the
    /// file can hold it.
    /// </summary>
    [XmlInclude(typeof(S3CommonConnection))]
    [XmlInclude(typeof(S3Connection))]
    [XmlInclude(typeof(WalrusConnection))]
    [XmlInclude(typeof(ScalityConnection))]
    [XmlInclude(typeof(AzureConnection))]
    [XmlInclude(typeof(GoogleConnection))]
    [XmlInclude(typeof(FileSystemConnection))]
    public abstract class BaseConnection
    {
        public Guid ID { get; set; } = Guid.NewGuid();
        public string DisplayName { get; set; }
        public string Bucket { get; set; }
        public string BackupPath { get; set; }
        public bool UseSSL { get; set; }

        [XmlIgnore]
        public virtual bool IsSupportSSL
        {
            get { return true; }
        }
    }
}
