// Stand-in for the storage client's bucket browser: a bucket, or a folder or object in it, listed one level at a
// time from the cloud storage stand-in (TorbeRo.Stubs.CloudStore).
using System.Collections.Generic;
using TorbeRo.Client.IO;
using TorbeRo.Stubs;

public class CloudBucket : CloudObject
{
    private readonly string m_bucket;

    /// <summary>The bucket itself: its Path is its name, its FullPath the empty key prefix.</summary>
    public CloudBucket(string bucket)
        : this(bucket, bucket, string.Empty, ObjectType.Bucket)
    {
    }

    private CloudBucket(string bucket, string path, string fullPath, ObjectType type)
    {
        m_bucket = bucket;
        Path = path;
        FullPath = fullPath;
        ObjectType = type;
    }

    /// <summary>The name shown: the bucket name, or the last part of the key.</summary>
    public string Path { get; private set; }

    /// <summary>The key (for a folder, the key prefix ending with "/").</summary>
    public string FullPath { get; private set; }

    public bool IsEncrypted { get; set; }

    /// <summary>The folders (common prefixes) and objects directly under this one.</summary>
    public CloudBucket[] GetSubDirectoriesAndFiles()
    {
        List<CloudBucket> children = new List<CloudBucket>();
        if (ObjectType != ObjectType.Bucket && ObjectType != ObjectType.Folder && ObjectType != ObjectType.VirtualFolder)
        {
            return children.ToArray();
        }
        CloudListing listing = CloudStore.List(m_bucket, FullPath, "/");
        foreach (string prefix in listing.CommonPrefixes)
        {
            string name = prefix.Substring(FullPath.Length, prefix.Length - FullPath.Length - 1);
            ObjectType type = CloudStore.GetObjectInfo(m_bucket, prefix) != null ? ObjectType.Folder : ObjectType.VirtualFolder;
            children.Add(new CloudBucket(m_bucket, name, prefix, type));
        }
        foreach (CloudObjectInfo info in listing.Objects)
        {
            if (info.Key == FullPath)
            {
                continue;
            }
            ObjectType type = info.StorageClass == CloudStore.ArchiveClass ? ObjectType.Archive : ObjectType.Document;
            children.Add(new CloudBucket(m_bucket, info.Key.Substring(FullPath.Length), info.Key, type));
        }
        return children.ToArray();
    }
}
