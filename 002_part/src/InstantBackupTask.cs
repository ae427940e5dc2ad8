/// <summary>
/// Runs a backup plan as a repeating instant-backup loop. BeforeContinuousBackup builds and
/// initializes the planner, and CreateFileExecutor keeps the executor it hands to the base engine;
/// AfterContinuousBackup then uses both fields. Each round waits until the configured interval has
/// passed since the session's last run, then collects changes from the planner. It queues existing
/// files for transfer, adds existing directories to the executor and marks deleted items in
/// history. The method returns only when InterruptReason becomes nonzero.
/// </summary>
internal class InstantBackupTask : PlanBackupEngine {
    private readonly TorbeRo.Backup.Engine.Plan.Plan plan;
    private BackupExecutor executor;
    private BackupPlanner planner;
    public InstantBackupTask(TorbeRo.Backup.Engine.Plan.Plan plan) : base(plan) {
        this.plan = plan;
    }
    protected override void BeforeContinuousBackup() {
        Log2.Info(LogMessages.Messages.InstantBackupStarting());
        planner = new BackupPlanner(plan);
        planner.Initialize();
    }
    protected override ExecutorBase CreateFileExecutor() {
        executor = new BackupExecutor((TorbeRo.Backup.Engine.Plan.IBackupFileSettings)plan, Scanner, (TorbeRo.Base.StreamImpl.ICancelable)Canceller, GetMutex(), GetStatus());
        return executor;
    }
    protected override void AfterContinuousBackup() {
        // Without a planner from BeforeContinuousBackup, no rounds run.
        if (planner == null) {
            return;
        }
        // The sleep hold is released before the waiting loop. The field is cleared in finally even
        // if Dispose throws, and that failure is only logged.
        if (SleepHold != null) {
            try {
                try {
                    SleepHold.Dispose();
                } catch {
                    Log2.Warning(LogMessages.Messages.SleepHoldReleaseFailed());
                }
            } finally {
                SleepHold = null;
            }
        }
        while (true) {
            GetStatus().ClearCurrentCounters();
            int secondsLeft;
            // The wait re-checks the interrupt flag about once a second.
            while (System.DateTime.Now < this.Session.GetLastRunTime() + TorbeRo.Backup.Engine.EngineSettings.Instance.InstantBackupInterval) {
                if (InterruptReason != 0) {
                    break;
                }
                // Example: last run 10:00:00, interval 5 minutes, now 10:04:58.4 gives Floor(1.6)
                // = 1 second. The checked cast throws if the remainder exceeds the int range.
                secondsLeft = checked((int)System.Math.Floor((this.Session.GetLastRunTime() + TorbeRo.Backup.Engine.EngineSettings.Instance.InstantBackupInterval - System.DateTime.Now).TotalSeconds));
                // Under one second left, the floor yields 0, and no waiting status is saved.
                if (secondsLeft > 0) {
                    GetStatus().Description = string.Format(TorbeRo.Backup.Engine.Properties.Resources.strInstantBackupStartsIn, secondsLeft);
                    GetStatus().Save(TorbeRo.Backup.Engine.Status.ExecutionStatus.Waiting);
                }
                System.Threading.Thread.Sleep(1000);
            }
            // An interrupt during the wait ends the method before a new round starts.
            if (InterruptReason != 0) {
                return;
            }
            GetStatus().Description = string.Empty;
            ((ConnectionSession)Scanner).Reset();
            this.Transfer.Clear();
            this.Session.BeginRound();
            FileBatch batch = planner.CollectChanges();
            foreach (FileEntry entry in batch.GetChangedItems()) {
                // If a file disappears between the check and AddFile, it is logged and skipped,
                // and continue prevents the directory check. Entries that are neither a file nor a
                // directory are ignored.
                if (FileHelper.FileExists(entry.GetPath())) {
                    try {
                        this.Transfer.AddFile(entry.GetRoot(), entry.GetPath(), entry.GetKey(), true);
                        continue;
                    } catch (System.IO.FileNotFoundException) {
                        Log2.Warning(LogMessages.Messages.FileNotFound(), entry.GetPath());
                        continue;
                    }
                }
                if (DirectoryUtils.DirectoryExists(entry.GetPath())) {
                    executor.AddDirectory(entry.GetRoot(), entry.GetPath(), entry.GetKey(), true);
                }
            }
            this.Session.CompleteScan();
            this.Session.EndRound();
            TorbeRo.Backup.Engine.PlanHistory.File historyFile;
            // Deletions are applied after the round ends. Keys missing from history are skipped.
            foreach (FileEntry deleted in batch.GetDeletedItems()) {
                historyFile = BackupHistory.FindFile(deleted.GetKey());
                if (historyFile != null) {
                    BackupHistory.MarkDeleted(historyFile, true);
                }
            }
            if (planner.HasPendingUploads()) {
                UploadFiles();
            }
            GetStatus().UpdateTotalCounters();
            // When a notification is due, totals are cleared and StartTime is reset, so the next
            // report counts from here.
            if (this.ShouldSendInstantNotification()) {
                ReportResources();
                OnFinished();
                GetStatus().ClearTotalCounters();
                StartTime = System.DateTime.UtcNow;
            }
        }
    }
}
