namespace TorbeRo.Backup.Engine.Cloud.Connection
{
    /// <summary>
    /// The kinds of storage an account can be. Amazon, S3 and AmazonS3 name Amazon_S3; WindowsAzure names Azure;
    /// Google names Google_Storage.
    /// </summary>
    public enum CloudType
    {
        Amazon_S3,
        Azure,
        Walrus,
        Scality,
        Google_Storage,
        FileSystem,
        S3Compatible_Cloud,
        TordaFenLap,
        Mezeo_Storage,
        Google_Drive,
        Seeweb,
        Host_Europe,
        Tiscali,
        Connectria,
        Rackspace,
        Clodo,
        HPCloud,
        HPHelion,
        QNAP_Cloud,
        DDN,
        SoftLayer,
        Cloudwatt_Cloud,
        Haylix_Cloud,
        GreenQloud,
        Microsoft_Glacier,
        DreamObjects_Cloud,
        Cloudian,
        Hitachi_Cloud,
        Constant_Cloud,
        HavenCo,
        ThinkOn,
        EasyStorage,
        CloudIt,
        FTP,
        SFTP,
        IDCFrontier,
        OpenStack,
        DunkelCloud,
        DedupCloud,
        S3Chinese,
        GlacierChinese,
        Nirvanix,
        Amazon = Amazon_S3,
        S3 = Amazon_S3,
        AmazonS3 = Amazon_S3,
        WindowsAzure = Azure,
        Google = Google_Storage
    }
}
