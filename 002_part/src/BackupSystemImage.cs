using System;
using System.IO;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;
using TorbeRo.Stubs;

/// <summary>
/// The system image backup: Windows Server Backup images the plan's volumes into the target folder (or a temporary
/// one), and the image's files are stored under HistoryPathHelper.SystemImageFolderName, all with the image's time.
/// </summary>
class BackupSystemImage : BackupTaskBase
{
    public BackupSystemImage(BackupSystemImagePlan plan) : base(plan)
    {
    }

    protected override void Execute()
    {
        BackupSystemImagePlan plan = (BackupSystemImagePlan)Plan;
        PrepareSync(true);
        Session = new BackupFileQueue(Plan.ID, Usage, GetStatus());
        Session.SetCanceller(Canceller);
        BackupOptions options = CreateBackupOptions();
        options.UseDifferentialUpload = plan.UseDifferentialUpload;
        Executor = CreateExecutor(options, GetStatus());
        // Without a target path the image goes into a new uniquely named temporary folder, which
        // finally removes; a given target path is kept.
        string target = string.IsNullOrEmpty(plan.TargetPath) ? Path.Combine(Path.GetTempPath(), "image-" + Guid.NewGuid()) : plan.TargetPath;
        try
        {
            string image = WindowsServerBackupHost.BackUp(plan.BackupSubjects, false, target);
            // Ticks / TicksPerSecond * TicksPerSecond drops the fraction of a second, so
            // 12:00:05.734 becomes 12:00:05. Every file of one image gets this same stamp.
            DateTime time = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, DateTimeKind.Utc);
            foreach (string file in Directory.GetFiles(image, "*", SearchOption.AllDirectories))
            {
                System.IO.File.SetLastWriteTimeUtc(file, time);
                // The image must lie under target, and its path below target is stored with '/'
                // separators. For example, target C:\T and file C:\T\a\b.vhdx give
                // SystemImageFolderName/a/b.vhdx.
                Executor.AddFile(target, file, HistoryPathHelper.SystemImageFolderName + "/" + file.Substring(target.Length).TrimStart('/', '\\').Replace('\\', '/'), true);
            }
            Session.Wait();
        }
        finally
        {
            // Compared with the plan's own path, so only the temporary folder is ever deleted.
            if (target != plan.TargetPath && Directory.Exists(target))
            {
                Directory.Delete(target, true);
            }
        }
    }
}
