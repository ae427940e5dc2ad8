using System;
using System.IO;
using System.Xml.Serialization;

namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// A storage account. Kept in the engine settings file; each subclass is listed here so the
    /// file can hold it.
    /// </summary>
    [XmlInclude(typeof(ArubaCloudConnection))]
    [XmlInclude(typeof(AzureConnection))]
    [XmlInclude(typeof(ClodoConnection))]
    [XmlInclude(typeof(CloudWattConnection))]
    [XmlInclude(typeof(CloudianConnection))]
    [XmlInclude(typeof(ConnectriaConnection))]
    [XmlInclude(typeof(ConstantConnection))]
    [XmlInclude(typeof(DDNConnection))]
    [XmlInclude(typeof(DedupConnection))]
    [XmlInclude(typeof(DreamObjectsConnection))]
    [XmlInclude(typeof(DunkelConnection))]
    [XmlInclude(typeof(EasyStorageConnection))]
    [XmlInclude(typeof(FTPConnection))]
    [XmlInclude(typeof(FileSystemConnection))]
    [XmlInclude(typeof(GlacierChineseConnection))]
    [XmlInclude(typeof(GlacierConnection))]
    [XmlInclude(typeof(GoogleConnection))]
    [XmlInclude(typeof(GoogleDriveConnection))]
    [XmlInclude(typeof(GreenQloudConnection))]
    [XmlInclude(typeof(HPCloudConnection))]
    [XmlInclude(typeof(HPHelionConnection))]
    [XmlInclude(typeof(HavenCoConnection))]
    [XmlInclude(typeof(HaylixConnection))]
    [XmlInclude(typeof(HitachiConnection))]
    [XmlInclude(typeof(HostEuropeConnection))]
    [XmlInclude(typeof(IDCFrontierConnection))]
    [XmlInclude(typeof(MezeoConnection))]
    [XmlInclude(typeof(OpenStackConnection))]
    [XmlInclude(typeof(QNAPConnection))]
    [XmlInclude(typeof(RackspaceConnection))]
    [XmlInclude(typeof(S3ChineseConnection))]
    [XmlInclude(typeof(S3CommonConnection))]
    [XmlInclude(typeof(S3CompatibleConnection))]
    [XmlInclude(typeof(S3Connection))]
    [XmlInclude(typeof(SFTPConnection))]
    [XmlInclude(typeof(SGConnection))]
    [XmlInclude(typeof(ScalityConnection))]
    [XmlInclude(typeof(SeewebConnection))]
    [XmlInclude(typeof(SoftLayerConnection))]
    [XmlInclude(typeof(ThinkOnConnection))]
    [XmlInclude(typeof(TiscaliConnection))]
    [XmlInclude(typeof(WalrusConnection))]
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

        /// <summary>
        /// Whether the account holds what its storage needs to be reached; each kind checks its own fields.
        /// </summary>
        public virtual bool IsValid()
        {
            return true;
        }

        public BaseConnection Clone()
        {
            return (BaseConnection)MemberwiseClone();
        }

        /// <summary>
        /// Same kind and the same stored values.
        /// </summary>
        public bool IsEqual(BaseConnection other)
        {
            return other != null && other.GetType() == GetType() && ToXml(other) == ToXml(this);
        }

        private static string ToXml(BaseConnection connection)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(BaseConnection)).Serialize(writer, connection);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The storage client's server object for this account.
        /// </summary>
        public virtual CloudServer CreateCloudInstance()
        {
            return new CloudServer(this);
        }
    }
}
