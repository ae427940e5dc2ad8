namespace TorbeRo.Backup.Engine.WebService
{
    public enum CloudStorageProvider
    {
        /// <summary>
        /// Values are list positions; inserting a name shifts every value after it.
        /// </summary>
        Amazon, Walrus, Azure, Google, MBS, Mezeo, Filesystem, Connectria, Scality, Tiscali, HostEurope, Seeweb, TordaFen, Rackspace,
        Clodo, HPCloud, Glacier, Aruba, Constant, Cloudian, Hitachi, DreamObjects, EasyStorage, GreenQloud, Haylix, SFTP, FTP, SoftLayer,
        ThinkOn, CloudWatt, HavenCo, OpenStack, IDCFrontier, Unknown
    }
}
