using System;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Rebuilds an account's history from what its storage holds.
    /// </summary>
    public class SyncTask
    {
        /// <summary>
        /// Static: handlers added here get the events of every SyncTask.
        /// </summary>
        private static EventHandler<ProgressArgs> progress;
        private readonly BaseConnection connection;

        public SyncTask(BaseConnection connection, string prefix)
        {
            this.connection = connection;
        }

        public static void AddProgressHandler(EventHandler<ProgressArgs> handler)
        {
            progress += handler;
        }

        public void Run()
        {
            ProgressArgs start = new ProgressArgs("Synchronizing with " + connection.DisplayName, 0);
            if (progress != null)
            {
                progress(this, start);
            }
            // A handler can set Cancel on the start event to skip the sync. The 100 event is
            // raised either way.
            if (!start.Cancel)
            {
                new UsageSnapshot(connection).Synchronize();
            }
            if (progress != null)
            {
                progress(this, new ProgressArgs(string.Empty, 100));
            }
        }
    }
}
