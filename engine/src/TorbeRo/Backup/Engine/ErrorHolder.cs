using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The error a run's snapshot service holds: LastError the error (null for none), SnapshotHeld
    /// whether it came with a snapshot still held, Release() lets the snapshot go.
    /// The snapshot service itself (over TorbeRo.Stubs.VssHost): a snapshot set of volumes or paths with
    /// writer components, a file's path in it, the components' backup results.
    /// </summary>
    public class ErrorHolder
    {
        private static readonly ErrorHolder instance = new ErrorHolder();

        private string snapshotSet;

        public BaseError LastError { get; set; }

        public bool SnapshotHeld { get; set; }

        public static ErrorHolder GetInstance() { return instance; }

        public void Release()
        {
            if (snapshotSet != null)
            {
                VssHost.DeleteSnapshotSet(snapshotSet);
                snapshotSet = null;
            }
            SnapshotHeld = false;
        }

        // The snapshot service.

        private EventHandler<StatusEventArgs> started;
        private EventHandler<StatusEventArgs> finished;

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        public void AddOperationStartedHandler(EventHandler<StatusEventArgs> handler) { started += handler; }

        public void AddOperationFinishedHandler(EventHandler<StatusEventArgs> handler) { finished += handler; }

        public void RemoveOperationStartedHandler(EventHandler<StatusEventArgs> handler) { started -= handler; }

        public void RemoveOperationFinishedHandler(EventHandler<StatusEventArgs> handler) { finished -= handler; }

        public void AddTracerHandler(EventHandler<StatusEventArgs> handler) { AddOperationStartedHandler(handler); }

        public void AddSendingHandler(EventHandler<StatusEventArgs> handler) { AddOperationFinishedHandler(handler); }

        /// <summary>
        /// Takes a snapshot of the volumes (or paths) with the writers' components.
        /// </summary>
        public void CreateSnapshot(HashSet<string> volumes, List<IVssComponent> components, CopyMode mode, CancelSource canceller)
        {
            LastError = null;
            Tell(started, string.Format("Creating a snapshot of {0}", string.Join(", ", volumes)));
            snapshotSet = VssHost.CreateSnapshotSet(volumes);
            SnapshotHeld = true;
            foreach (IVssComponent component in components)
            {
                VssHost.AddComponent(snapshotSet, component.Writer, component.Name);
            }
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressEventArgs("Snapshot created"));
            }
            Tell(finished, "Snapshot created");
        }

        /// <summary>
        /// Starts a new request of the snapshot service.
        /// </summary>
        public void Requests()
        {
            snapshotSet = null;
        }

        public void AddUploadRequest(HashSet<string> paths, List<IVssComponent> components, CopyMode mode, CancelSource canceller)
        {
            CreateSnapshot(paths, components, mode, canceller);
        }

        public string GetSnapshotPath(string path, CancelSource canceller)
        {
            return VssHost.GetSnapshotPath(snapshotSet, path);
        }

        public void CompleteComponent(IVssComponent component, bool success)
        {
            VssHost.SetBackupSucceeded(snapshotSet, component.Writer, component.Name, success);
        }

        /// <summary>
        /// The path with every link it goes through followed.
        /// </summary>
        public string DeReference(string path, CancelSource canceller)
        {
            string current = GetCanonicalPath(path);
            for (int i = 0; i < 40 && (System.IO.File.GetAttributes(current) & FileAttributes.ReparsePoint) != 0; i++)
            {
                current = GetCanonicalPath(FileDateReader.GetLinkTarget(current));
            }
            return current;
        }

        public static string GetVolumeName(string path) { return Path.GetPathRoot(Path.GetFullPath(path)); }

        public static string GetCanonicalPath(string path)
        {
            string full = Path.GetFullPath(path);
            return full.Length > Path.GetPathRoot(full).Length ? full.TrimEnd(Path.DirectorySeparatorChar) : full;
        }

        private void Tell(EventHandler<StatusEventArgs> handlers, string message)
        {
            if (handlers != null)
            {
                handlers(this, new StatusEventArgs(message));
            }
        }
    }
}
