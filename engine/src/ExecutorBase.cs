using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Base.StreamImpl;

/// <summary>
/// The transfer side of a run: finds what is to be stored, makes an operation (BackupEntry) of each
/// and hands it to the handlers (the upload queue). Pause holds the scan; a stop ends it.
/// </summary>
public abstract class ExecutorBase : IDisposable
{
    protected readonly IBackupFileSettings Settings;
    protected readonly FileScanner Scanner;
    protected readonly ICancelable Cancelable;
    protected readonly Mutex PlanLock;
    protected readonly PlanStatus Status;

    private EventHandler<ItemEventArgs<BackupEntry>> itemHandlers;
    private long remainingBytes = long.MaxValue;
    private long queuedBytes;
    private bool stopped;
    private bool paused;
    private bool sizeLimitHit;
    private int scanErrors;
    private int skippedForSize;

    protected ExecutorBase(IBackupFileSettings settings, FileScanner scanner, ICancelable cancelable, Mutex planLock, PlanStatus status)
    {
        Settings = settings;
        Scanner = scanner;
        Cancelable = cancelable;
        PlanLock = planLock;
        Status = status;
    }

    public void AddItemHandler(EventHandler<ItemEventArgs<BackupEntry>> handler)
    {
        itemHandlers += handler;
    }

    /// <summary>
    /// Scans the items (less the excluded ones) and queues what is to be stored.
    /// </summary>
    public abstract void Scan(PlanItems items, PlanItems excludedItems, Guid planId);

    /// <summary>
    /// Uploads one file into the reports folder of the history.
    /// </summary>
    public void UploadReport(string localFile, Guid planId)
    {
        Queue(localFile, HistoryPathHelper.ReportFolderName + "/" + planId + "/" + Path.GetFileName(localFile), DateTime.UtcNow);
    }

    /// <summary>
    /// Uploads one file (a saved setting) into the configuration folder of the history, under the name's file name.
    /// </summary>
    public void UploadConfiguration(string localFile, string name)
    {
        Queue(localFile, HistoryPathHelper.ConfigurationFolderName + "/" + Path.GetFileName(name), System.IO.File.GetLastWriteTimeUtc(localFile));
    }

    public void SetRemainingBytes(long remaining)
    {
        remainingBytes = remaining;
    }

    public void Stop() { stopped = true; }

    public void Pause() { paused = true; }

    public void Resume() { paused = false; }

    public bool IsPaused() { return paused; }

    /// <summary>
    /// Whether the size limit stopped the queueing.
    /// </summary>
    public bool IsSizeLimitReached() { return sizeLimitHit; }

    /// <summary>
    /// Files and folders the scan could not read.
    /// </summary>
    public int GetScanErrorCount() { return scanErrors; }

    /// <summary>
    /// Files left out for the size limit.
    /// </summary>
    public int GetSkippedForSizeCount() { return skippedForSize; }

    /// <summary>
    /// Queues the file when it changed since its last stored version (force: whatever its history); root is the plan item it was found under.
    /// </summary>
    public void AddFile(string root, string path, string key, bool force)
    {
        FileInfo info = new FileInfo(path);
        Count(s => { s.ScannedFileCount++; s.ScannedFileSize += info.Length; });
        TorbeRo.Backup.Engine.PlanHistory.File history = Scanner.GetHistory().FindFile(key);
        FileVersion last = history == null ? null : history.LastVersion;
        if (!force && last != null && last.ModifyDateUTC == info.LastWriteTimeUtc && last.OriginalSize == info.Length)
        {
            return;
        }
        Queue(path, key, info.LastWriteTimeUtc);
    }

    /// <summary>
    /// Forgets the counters of the last pass.
    /// </summary>
    public void Clear()
    {
        queuedBytes = 0;
        stopped = false;
        sizeLimitHit = false;
    }

    protected bool IsStopped
    {
        get { return stopped || (Cancelable != null && Cancelable.IsCanceled); }
    }

    /// <summary>
    /// Holds while the run is paused (the plan lock is held by the pause) or the queue is full.
    /// </summary>
    protected void WaitWhilePaused()
    {
        if (PlanLock != null)
        {
            PlanLock.WaitOne();
            PlanLock.ReleaseMutex();
        }
        while (paused && !IsStopped)
        {
            Thread.Sleep(200);
        }
    }

    protected void CountScanError()
    {
        scanErrors++;
    }

    protected void Count(Action<PlanStatus> change)
    {
        if (Status != null)
        {
            lock (Status)
            {
                change(Status);
            }
        }
    }

    protected void Queue(string localFile, string historyPath, DateTime modifiedUtc)
    {
        ExchangeOperation entry = new ExchangeOperation(Scanner.GetHistory(), Settings, historyPath, modifiedUtc);
        entry.SourcePath = localFile;
        entry.Length = new FileInfo(localFile).Length;
        Queue(entry);
    }

    protected void Queue(BackupEntry entry)
    {
        WaitWhilePaused();
        if (IsStopped)
        {
            return;
        }
        if (queuedBytes + entry.Length > remainingBytes)
        {
            sizeLimitHit = true;
            skippedForSize++;
            return;
        }
        queuedBytes += entry.Length;
        Count(s => { s.FileCount++; s.DataSize += entry.Length; });
        if (itemHandlers != null)
        {
            itemHandlers(this, new ItemEventArgs<BackupEntry>(entry));
        }
    }

    public virtual void Dispose()
    {
    }
}
