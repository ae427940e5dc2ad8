using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Deletes the versions retention gives it from the account's storage and history, one by one as
    /// they come, telling each deletion; the finished event comes when the job is disposed.
    /// </summary>
    public class FileRetentionJob : IDisposable
    {
        private readonly UsageSnapshot usage;
        private EventHandler<FileProcessedArgs> processed;
        private EventHandler finished;
        private EventHandler<ErrorArgs> failed;
        private EventHandler<FileDeletedArgs> deleted;
        private bool stopped;
        private int requested;

        public FileRetentionJob(UsageSnapshot usage)
        {
            this.usage = usage;
        }

        public void AddFileProcessed(EventHandler<FileProcessedArgs> handler) { processed += handler; }

        public void AddFinished(EventHandler handler) { finished += handler; }

        public void AddFailed(EventHandler<ErrorArgs> handler) { failed += handler; }

        public void AddFileDeleted(EventHandler<FileDeletedArgs> handler) { deleted += handler; }

        /// <summary>
        /// Whether deletions are still under way (each one is done when given).
        /// </summary>
        public bool IsRunning() { return false; }

        public int GetQueueLength() { return 0; }

        /// <summary>
        /// Deletions asked for.
        /// </summary>
        public int GetRequestedCount() { return requested; }

        public void Stop() { stopped = true; }

        public void Enqueue(FileToDelete file)
        {
            if (stopped)
            {
                return;
            }
            requested++;
            if (processed != null)
            {
                processed(this, new FileProcessedArgs(file.Path));
            }
            try
            {
                usage.Storage.Delete(file.Version.Key);
                usage.RemoveVersion(file.Version);
                if (deleted != null)
                {
                    deleted(this, new FileDeletedArgs(file));
                }
            }
            catch (Exception e)
            {
                if (failed != null)
                {
                    failed(this, new ErrorArgs(e));
                }
            }
        }

        public void AddDeleteRequests(List<FileToDelete> files)
        {
            files.ForEach(Enqueue);
        }

        public void RetriveFilesForDelete(List<FileToDelete> files) { AddDeleteRequests(files); }

        public void Dispose()
        {
            if (finished != null)
            {
                finished(this, EventArgs.Empty);
            }
        }
    }
}
