// Stand-in for the S3 client's lifecycle rule: objects under Prefix move to the archive class by Transition.
namespace TorbeRo.S3Client.Data
{
    public class LifecycleRule
    {
        public bool Enabled { get; set; }
        public string Prefix { get; set; }
        public LifecycleTransition Transition { get; set; }
    }
}
