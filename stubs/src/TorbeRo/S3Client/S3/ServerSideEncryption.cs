// Stand-in for the S3 client's server-side encryption choice.
namespace TorbeRo.S3Client.S3
{
    public enum ServerSideEncryption
    {
        None,
        AWS_S3,
        AWS_KMS
    }
}
