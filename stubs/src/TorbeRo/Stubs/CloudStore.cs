// Stand-in for the cloud storage services (Amazon S3 and the S3-compatible clouds, Glacier, Azure, Google Cloud
// Storage and Drive, the OpenStack/Swift clouds, FTP/SFTP servers, the storage gateway): one object store kept in
// the folder Cloud/ under StandInSettings.DataFolder. A bucket is a folder; each object is a data file and an XML
// file with its key, size, last-modified time, storage class, metadata and retrieval state. A bucket also keeps its
// lifecycle rules (lifecycle.xml), its retrieval limit and requests (retrieval.xml) and its import jobs (jobs/).
using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Base.Exceptions;
using TorbeRo.S3Client.Data;
using TorbeRo.S3Client.Exceptions;

namespace TorbeRo.Stubs
{
    public static class CloudStore
    {
        public const string StandardClass = "STANDARD";
        public const string ArchiveClass = "GLACIER";

        private static readonly object s_lock = new object();

        /// <summary>How long a retrieval of an archived object takes before the object can be read.</summary>
        public static TimeSpan RetrievalTime = TimeSpan.Zero;

        private static string Root
        {
            get { return StandInSettings.Folder("Cloud"); }
        }

        private static string BucketFolder(string bucket)
        {
            return Path.Combine(Root, StandInSettings.SafeName(bucket));
        }

        /// <summary>The bucket's folder; throws ContainerDoesNotExistException when there is no such bucket.</summary>
        internal static string ExistingBucket(string bucket)
        {
            string folder = BucketFolder(bucket);
            if (string.IsNullOrEmpty(bucket) || !Directory.Exists(folder))
            {
                throw new ContainerDoesNotExistException(string.Format("The bucket '{0}' does not exist.", bucket));
            }
            return folder;
        }

        private static string ObjectPath(string bucket, string key, string extension)
        {
            return Path.Combine(ExistingBucket(bucket), "objects", StandInSettings.Hash(key) + extension);
        }

        public static void CreateBucket(string bucket)
        {
            if (string.IsNullOrEmpty(bucket) || bucket.Trim().Length == 0 || bucket.IndexOf('/') >= 0 || bucket.IndexOf('\\') >= 0)
            {
                throw new InvalidBucketNameException(string.Format("The bucket name '{0}' is not valid.", bucket));
            }
            Directory.CreateDirectory(Path.Combine(BucketFolder(bucket), "objects"));
        }

        public static bool BucketExists(string bucket)
        {
            return !string.IsNullOrEmpty(bucket) && Directory.Exists(BucketFolder(bucket));
        }

        public static List<string> ListBuckets()
        {
            List<string> buckets = new List<string>();
            foreach (string folder in Directory.GetDirectories(Root))
            {
                buckets.Add(Uri.UnescapeDataString(Path.GetFileName(folder)));
            }
            buckets.Sort(StringComparer.Ordinal);
            return buckets;
        }

        /// <summary>Deletes an empty bucket.</summary>
        public static void DeleteBucket(string bucket)
        {
            string folder = ExistingBucket(bucket);
            if (Directory.GetFiles(Path.Combine(folder, "objects"), "*.xml").Length > 0)
            {
                throw new IOException(string.Format("The bucket '{0}' is not empty.", bucket));
            }
            Directory.Delete(folder, true);
        }

        public static CloudObjectInfo PutObject(string bucket, string key, Stream content, IDictionary<string, string> metadata)
        {
            string data = ObjectPath(bucket, key, ".data");
            string temp = data + "." + Guid.NewGuid().ToString("N") + ".tmp";
            using (FileStream target = File.Create(temp))
            {
                content.CopyTo(target);
            }
            lock (s_lock)
            {
                if (File.Exists(data))
                {
                    File.Delete(data);
                }
                File.Move(temp, data);
                CloudObjectInfo info = new CloudObjectInfo();
                info.Key = key;
                info.Size = new FileInfo(data).Length;
                info.LastModified = DateTime.UtcNow;
                info.StorageClass = StandardClass;
                if (metadata != null)
                {
                    foreach (KeyValuePair<string, string> pair in metadata)
                    {
                        info.Metadata.Add(new MetadataEntry { Name = pair.Key, Value = pair.Value });
                    }
                }
                StandInSettings.Save(ObjectPath(bucket, key, ".xml"), info);
                return info;
            }
        }

        public static CloudObjectInfo PutFile(string bucket, string key, string localFile, IDictionary<string, string> metadata)
        {
            using (FileStream content = File.OpenRead(localFile))
            {
                return PutObject(bucket, key, content, metadata);
            }
        }

        /// <summary>The object's size, time, class and metadata, or null when there is no such object.</summary>
        public static CloudObjectInfo GetObjectInfo(string bucket, string key)
        {
            CloudObjectInfo info = StandInSettings.Load<CloudObjectInfo>(ObjectPath(bucket, key, ".xml"));
            return info == null ? null : ApplyLifecycle(bucket, info, GetLifecycleConfiguration(bucket));
        }

        /// <summary>
        /// Opens the object for reading. An archived object can be read only while a retrieval of it is complete and
        /// not expired; otherwise InvalidObjectStateException.
        /// </summary>
        public static Stream GetObject(string bucket, string key)
        {
            CloudObjectInfo info = GetObjectInfo(bucket, key);
            if (info == null)
            {
                throw new FileNotFoundException(string.Format("The object '{0}' does not exist in the bucket '{1}'.", key, bucket), key);
            }
            if (info.StorageClass == ArchiveClass && !info.IsRetrieved(DateTime.UtcNow))
            {
                throw new InvalidObjectStateException(string.Format("The object '{0}' is archived; retrieve it first.", key));
            }
            return new FileStream(ObjectPath(bucket, key, ".data"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        public static void GetFile(string bucket, string key, string localFile)
        {
            using (Stream content = GetObject(bucket, key))
            using (FileStream target = File.Create(localFile))
            {
                content.CopyTo(target);
            }
        }

        /// <summary>Deletes the object; false when there was none.</summary>
        public static bool DeleteObject(string bucket, string key)
        {
            lock (s_lock)
            {
                string meta = ObjectPath(bucket, key, ".xml");
                if (!File.Exists(meta))
                {
                    return false;
                }
                File.Delete(meta);
                File.Delete(ObjectPath(bucket, key, ".data"));
                return true;
            }
        }

        /// <summary>
        /// Lists the objects whose keys begin with prefix. With a delimiter, keys that hold the delimiter after the
        /// prefix are rolled up into common prefixes (ending with the delimiter), as folders are.
        /// </summary>
        public static CloudListing List(string bucket, string prefix, string delimiter)
        {
            prefix = prefix ?? string.Empty;
            LifecycleConfiguration lifecycle = GetLifecycleConfiguration(bucket);
            CloudListing listing = new CloudListing();
            SortedDictionary<string, CloudObjectInfo> objects = new SortedDictionary<string, CloudObjectInfo>(StringComparer.Ordinal);
            SortedSet<string> prefixes = new SortedSet<string>(StringComparer.Ordinal);
            foreach (string meta in Directory.GetFiles(Path.Combine(ExistingBucket(bucket), "objects"), "*.xml"))
            {
                CloudObjectInfo info;
                try
                {
                    info = StandInSettings.Load<CloudObjectInfo>(meta);
                }
                catch (FileNotFoundException)
                {
                    continue;
                }
                if (info == null || !info.Key.StartsWith(prefix, StringComparison.Ordinal))
                {
                    continue;
                }
                string rest = info.Key.Substring(prefix.Length);
                int cut = string.IsNullOrEmpty(delimiter) ? -1 : rest.IndexOf(delimiter, StringComparison.Ordinal);
                if (cut >= 0)
                {
                    prefixes.Add(prefix + rest.Substring(0, cut + delimiter.Length));
                }
                else
                {
                    objects[info.Key] = ApplyLifecycle(bucket, info, lifecycle);
                }
            }
            listing.Objects.AddRange(objects.Values);
            listing.CommonPrefixes.AddRange(prefixes);
            return listing;
        }

        public static LifecycleConfiguration GetLifecycleConfiguration(string bucket)
        {
            LifecycleConfiguration configuration = new LifecycleConfiguration();
            StoredLifecycle stored = StandInSettings.Load<StoredLifecycle>(Path.Combine(ExistingBucket(bucket), "lifecycle.xml"));
            if (stored != null)
            {
                foreach (StoredRule rule in stored.Rules)
                {
                    LifecycleRule item = new LifecycleRule();
                    item.Enabled = rule.Enabled;
                    item.Prefix = rule.Prefix;
                    item.Transition = new LifecycleTransition(rule.Days ?? 0, rule.Date);
                    configuration.Rules.Add(item);
                }
            }
            return configuration;
        }

        /// <summary>Replaces the bucket's lifecycle rules; an object under an enabled rule moves to the archive class
        /// once its transition is due.</summary>
        public static void SetLifecycleConfiguration(string bucket, LifecycleConfiguration configuration)
        {
            StoredLifecycle stored = new StoredLifecycle();
            foreach (LifecycleRule rule in configuration.Rules)
            {
                stored.Rules.Add(new StoredRule
                {
                    Enabled = rule.Enabled,
                    Prefix = rule.Prefix ?? string.Empty,
                    Days = rule.Transition == null ? null : rule.Transition.Days,
                    Date = rule.Transition == null ? null : rule.Transition.Date
                });
            }
            StandInSettings.Save(Path.Combine(ExistingBucket(bucket), "lifecycle.xml"), stored);
        }

        /// <summary>Limits the bytes of archived objects that retrievals may request per hour (0: no limit).</summary>
        public static void SetRetrievalLimit(string bucket, long bytesPerHour)
        {
            lock (s_lock)
            {
                string path = Path.Combine(ExistingBucket(bucket), "retrieval.xml");
                StoredRetrieval retrieval = StandInSettings.Load<StoredRetrieval>(path) ?? new StoredRetrieval();
                retrieval.BytesPerHour = bytesPerHour;
                StandInSettings.Save(path, retrieval);
            }
        }

        /// <summary>
        /// Requests a retrieval of an archived object, readable after RetrievalTime for the given days. A request that
        /// would pass the bucket's hourly retrieval limit throws RetrievalRateLimitExceededException.
        /// </summary>
        public static void RetrieveObject(string bucket, string key, int days)
        {
            lock (s_lock)
            {
                CloudObjectInfo info = GetObjectInfo(bucket, key);
                if (info == null)
                {
                    throw new FileNotFoundException(string.Format("The object '{0}' does not exist in the bucket '{1}'.", key, bucket), key);
                }
                if (info.StorageClass != ArchiveClass)
                {
                    throw new InvalidObjectStateException(string.Format("The object '{0}' is not archived.", key));
                }
                DateTime now = DateTime.UtcNow;
                string path = Path.Combine(ExistingBucket(bucket), "retrieval.xml");
                StoredRetrieval retrieval = StandInSettings.Load<StoredRetrieval>(path) ?? new StoredRetrieval();
                retrieval.Requests.RemoveAll(r => r.Time < now.AddHours(-1));
                long requested = info.Size;
                foreach (StoredRetrievalRequest request in retrieval.Requests)
                {
                    requested += request.Size;
                }
                if (retrieval.BytesPerHour > 0 && requested > retrieval.BytesPerHour)
                {
                    throw new RetrievalRateLimitExceededException(string.Format("Retrieving '{0}' would pass the limit of {1} bytes per hour.", key, retrieval.BytesPerHour));
                }
                retrieval.Requests.Add(new StoredRetrievalRequest { Time = now, Size = info.Size });
                StandInSettings.Save(path, retrieval);
                info.RetrievalReady = now + RetrievalTime;
                info.RetrievalExpires = now + RetrievalTime + TimeSpan.FromDays(days);
                StandInSettings.Save(ObjectPath(bucket, key, ".xml"), info);
            }
        }

        /// <summary>Moves the object to the archive class when an enabled rule over its key is due.</summary>
        private static CloudObjectInfo ApplyLifecycle(string bucket, CloudObjectInfo info, LifecycleConfiguration lifecycle)
        {
            if (info.StorageClass == ArchiveClass)
            {
                return info;
            }
            DateTime now = DateTime.UtcNow;
            foreach (LifecycleRule rule in lifecycle.Rules)
            {
                if (!rule.Enabled || rule.Transition == null || !info.Key.StartsWith(rule.Prefix ?? string.Empty, StringComparison.Ordinal))
                {
                    continue;
                }
                bool due = rule.Transition.Days.HasValue
                    ? info.LastModified.AddDays(rule.Transition.Days.Value) <= now
                    : rule.Transition.Date.HasValue && rule.Transition.Date.Value.ToUniversalTime() <= now;
                if (due)
                {
                    lock (s_lock)
                    {
                        info.StorageClass = ArchiveClass;
                        StandInSettings.Save(ObjectPath(bucket, info.Key, ".xml"), info);
                    }
                    break;
                }
            }
            return info;
        }
    }

    /// <summary>What the store keeps of one object.</summary>
    public class CloudObjectInfo
    {
        public string Key;
        public long Size;
        /// <summary>UTC.</summary>
        public DateTime LastModified;
        public string StorageClass;
        public List<MetadataEntry> Metadata = new List<MetadataEntry>();
        public DateTime? RetrievalReady;
        public DateTime? RetrievalExpires;

        public string GetMetadata(string name)
        {
            foreach (MetadataEntry entry in Metadata)
            {
                if (string.Equals(entry.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return entry.Value;
                }
            }
            return null;
        }

        /// <summary>True while a retrieval of this archived object is complete and not expired.</summary>
        public bool IsRetrieved(DateTime utcNow)
        {
            return RetrievalReady.HasValue && RetrievalReady.Value <= utcNow && RetrievalExpires.Value > utcNow;
        }
    }

    public class MetadataEntry
    {
        public string Name;
        public string Value;
    }

    public class CloudListing
    {
        public List<CloudObjectInfo> Objects = new List<CloudObjectInfo>();
        public List<string> CommonPrefixes = new List<string>();
    }

    public class StoredLifecycle
    {
        public List<StoredRule> Rules = new List<StoredRule>();
    }

    public class StoredRule
    {
        public bool Enabled;
        public string Prefix;
        public int? Days;
        public DateTime? Date;
    }

    public class StoredRetrieval
    {
        public long BytesPerHour;
        public List<StoredRetrievalRequest> Requests = new List<StoredRetrievalRequest>();
    }

    public class StoredRetrievalRequest
    {
        public DateTime Time;
        public long Size;
    }
}
