using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Base.Exceptions;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The upload queue of a run: runs the operations handed to it in order, counts them in the
    /// status, and holds while paused. An error that the storage itself gives (a missing bucket)
    /// stops the queue.
    /// </summary>
    public class BackupFileQueue : IDisposable
    {
        private readonly Guid planId;
        protected readonly UsageSnapshot Usage;
        private readonly PlanStatus status;
        private readonly List<BackupEntry> entries = new List<BackupEntry>();
        private readonly Queue<BackupEntry> pending = new Queue<BackupEntry>();
        private readonly object runLock = new object();
        private CancelSource canceller;
        private EventHandler relockHandlers;
        private QueueStateHandler stateHandlers;
        private EventHandler<QueueChangedArgs> changedHandlers;
        private Exception fatal;
        private bool paused;
        private bool cancelled;
        private int requests;
        private long transferred;
        private DateTime lastRunTime = DateTime.MinValue;

        public BackupFileQueue(Guid planId, UsageSnapshot usage, PlanStatus status)
        {
            this.planId = planId;
            Usage = usage;
            this.status = status;
        }

        public void SetCanceller(CancelSource cancelSource) { canceller = cancelSource; }

        /// <summary>
        /// Asked when the queue needs the plan lock taken again.
        /// </summary>
        public void AddRelockRequested(EventHandler handler) { relockHandlers += handler; }

        public void AddStateChanged(QueueStateHandler handler) { stateHandlers += handler; }

        public void AddChanged(EventHandler<QueueChangedArgs> handler) { changedHandlers += handler; }

        /// <summary>
        /// Whether a retrieval from the archive is awaited, and when to look again; nothing is awaited here.
        /// </summary>
        public bool IsRetrievalPending(out DateTime nextCheck)
        {
            nextCheck = DateTime.MaxValue;
            return false;
        }

        public List<BackupEntry> GetEntries() { return entries; }

        public IEnumerable<BackupEntry> GetCopyRequests() { return entries.Where(e => e.Kind == EngineEventKind.Completed).ToList(); }

        public IEnumerable<BackupEntry> GetExistedFiles() { return entries.ToList(); }

        public Exception GetException() { return fatal; }

        /// <summary>
        /// Adds an operation; it runs at once unless the queue is paused.
        /// </summary>
        public void Add(BackupEntry entry)
        {
            lock (entries)
            {
                entries.Add(entry);
                pending.Enqueue(entry);
            }
            if (fileAddedHandlers != null)
            {
                fileAddedHandlers(this, new TorbeRo.Backup.Engine.Utils.AddFileEventArgs(entry));
            }
            Changed();
            Process();
        }

        public void InvokeProcessCompleted(BackupEntry entry) { Add(entry); }

        /// <summary>
        /// Starts the copiers on what is queued.
        /// </summary>
        public void StartCopiers() { Process(); }

        public void Complete() { StartCopiers(); }

        public void ActualizeFilesLastVersion() { StartCopiers(); }

        /// <summary>
        /// Waits until every queued operation has run, or the queue is stopped.
        /// </summary>
        public void Wait()
        {
            while (paused && !IsCancelled)
            {
                Thread.Sleep(200);
            }
            Process();
            lastRunTime = DateTime.Now;
            Waited();
        }

        public void Commit() { Wait(); }

        public void UploadPurgedData() { Wait(); }

        /// <summary>
        /// Operations waiting in the queue.
        /// </summary>
        public int GetPendingCount() { lock (entries) { return pending.Count; } }

        /// <summary>
        /// Requests made of the storage.
        /// </summary>
        public int GetRequestCount() { return requests; }

        /// <summary>
        /// Bytes moved.
        /// </summary>
        public long GetTransferredSize() { return transferred; }

        public void Pause() { paused = true; }

        public void Resume()
        {
            paused = false;
            Process();
        }

        public void CancelTransfers() { cancelled = true; }

        public DateTime GetLastRunTime() { return lastRunTime; }

        public void BeginRound() { cancelled = false; }

        public void CompleteScan() { Process(); }

        public void EndRound() { Wait(); }

        private bool IsCancelled
        {
            get { return cancelled || (canceller != null && canceller.IsCanceled); }
        }

        private void Process()
        {
            lock (runLock)
            {
                while (!paused && !IsCancelled && fatal == null)
                {
                    BackupEntry entry;
                    lock (entries)
                    {
                        if (pending.Count == 0)
                        {
                            return;
                        }
                        entry = pending.Dequeue();
                    }
                    // An entry handed in already finished (an error to report, or one skipped by
                    // the size limit) is passed on as it is.
                    if (entry.Kind == EngineEventKind.Pending)
                    {
                        entry.Run();
                    }
                    requests++;
                    transferred += entry.TransferredSize;
                    if (entry.Error is ContainerDoesNotExistException || entry.Error is InvalidBucketNameException)
                    {
                        fatal = entry.Error;
                        if (stateHandlers != null)
                        {
                            stateHandlers(this, new QueueStateArgs(true));
                        }
                    }
                    if (status != null && planId != Guid.Empty)
                    {
                        lock (status)
                        {
                            if (entry.Kind == EngineEventKind.Completed)
                            {
                                status.UploadedFileCount++;
                                status.UploadedFileSize += entry.TransferredSize;
                            }
                            else
                            {
                                status.FailedFileCount++;
                            }
                            status.LastFile = entry.GetPath();
                        }
                    }
                    ErrorReporterHook(entry);
                    Changed();
                }
            }
        }

        /// <summary>
        /// Records the operation in the plan's history of copies and errors.
        /// </summary>
        protected virtual void ErrorReporterHook(BackupEntry entry)
        {
            if (planId != Guid.Empty)
            {
                TorbeRo.Backup.BackupService.ErrorReporter.Add(new TorbeRo.Backup.BackupService.ErrorEvent(entry, entry.Error == null ? null : entry.Error.Message));
            }
        }

        private void Changed()
        {
            if (changedHandlers != null)
            {
                changedHandlers(this, new QueueChangedArgs());
            }
        }

        public virtual void Dispose()
        {
        }

        // The SQL Server, PostgreSQL and Exchange runs' members.

        private EventHandler<TorbeRo.Backup.Engine.Utils.AddFileEventArgs> fileAddedHandlers;

        /// <summary>
        /// Told of each operation added to the queue.
        /// </summary>
        public void AddFileAddedHandler(EventHandler<TorbeRo.Backup.Engine.Utils.AddFileEventArgs> handler) { fileAddedHandlers += handler; }

        /// <summary>
        /// The queue's counts go to the plan status whatever is asked; it keeps no other statistics.
        /// </summary>
        public void SaveStatistics(bool save) { }

        /// <summary>
        /// Opens the queue for another pass (the Exchange metadata uploads).
        /// </summary>
        public void Restart() { BeginRound(); }

        /// <summary>
        /// Called when a wait for the queued operations (Wait) has ended.
        /// </summary>
        protected virtual void Waited() { }
    }
}
