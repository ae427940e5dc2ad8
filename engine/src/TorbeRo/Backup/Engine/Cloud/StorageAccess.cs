using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.Engine.Cloud
{
    /// <summary>
    /// The storage of an account, reached by keys relative to the account's backup path ('/' between
    /// parts). A folder account (FileSystemConnection) is its folder (Bucket, then BackupPath) on disk;
    /// every network account is its bucket in the cloud store (TorbeRo.Stubs.CloudStore).
    /// </summary>
    public class StorageAccess
    {
        private readonly BaseConnection connection;

        public StorageAccess(BaseConnection connection)
        {
            this.connection = connection;
            StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
        }

        private bool IsFolder
        {
            get { return connection is FileSystemConnection; }
        }

        private string Root
        {
            get { return Path.Combine(connection.Bucket, (connection.BackupPath ?? string.Empty).TrimStart('/', '\\')); }
        }

        private string Prefix
        {
            get { return string.IsNullOrEmpty(connection.BackupPath) ? string.Empty : connection.BackupPath.Trim('/', '\\').Replace('\\', '/') + "/"; }
        }

        private string LocalPath(string key)
        {
            return Path.Combine(Root, key.Replace('/', Path.DirectorySeparatorChar));
        }

        public void Put(string key, string localFile)
        {
            DateTime started = DateTime.UtcNow;
            if (IsFolder)
            {
                string target = LocalPath(key);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(localFile, target, true);
            }
            else
            {
                CloudStore.PutFile(connection.Bucket, Prefix + key, localFile, null);
            }
            EngineSettings.Instance.WaitForBandwidth(IsFolder, new FileInfo(localFile).Length, DateTime.UtcNow - started);
        }

        public void Get(string key, string localFile)
        {
            if (IsFolder)
            {
                File.Copy(LocalPath(key), localFile, true);
            }
            else
            {
                CloudStore.GetFile(connection.Bucket, Prefix + key, localFile);
            }
        }

        public bool Delete(string key)
        {
            if (!IsFolder)
            {
                return CloudStore.DeleteObject(connection.Bucket, Prefix + key);
            }
            string path = LocalPath(key);
            if (!File.Exists(path))
            {
                return false;
            }
            File.Delete(path);
            return true;
        }

        /// <summary>
        /// The stored size of the object.
        /// </summary>
        public long GetSize(string key)
        {
            return IsFolder ? new FileInfo(LocalPath(key)).Length : CloudStore.GetObjectInfo(connection.Bucket, Prefix + key).Size;
        }

        /// <summary>
        /// The keys of every object in the storage (an empty list when the folder does not exist yet).
        /// </summary>
        public List<string> List()
        {
            List<string> keys = new List<string>();
            if (IsFolder)
            {
                if (Directory.Exists(Root))
                {
                    foreach (string file in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
                    {
                        keys.Add(file.Substring(Root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/'));
                    }
                }
                return keys;
            }
            foreach (CloudObjectInfo info in CloudStore.List(connection.Bucket, Prefix, null).Objects)
            {
                keys.Add(info.Key.Substring(Prefix.Length));
            }
            return keys;
        }

        /// <summary>
        /// A link to the object: the file URI of a folder account's file, the cloud store's object file otherwise.
        /// </summary>
        public string GetUrl(string key)
        {
            return IsFolder ? new Uri(LocalPath(key)).AbsoluteUri : "cloud://" + connection.Bucket + "/" + Prefix + key;
        }
    }
}
