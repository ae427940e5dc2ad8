// Stand-in for the storage client's listed object (see CloudBucket), with its kind.
namespace TorbeRo.Client.IO
{
    public class CloudObject
    {
        public ObjectType ObjectType { get; set; }
    }

    public enum ObjectType
    {
        Folder,
        VirtualFolder,
        Document,
        Archive,
        Bucket
    }
}
