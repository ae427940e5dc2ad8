using System;
using System.Collections.Generic;
using System.Threading;
using TorbeRo.Backup.Engine;

/// <summary>
/// Uploads a list of files to a session's storage on a thread of its own, reporting each file
/// backed up. A failed upload (a file that is gone, say) is reported and the job goes on. Disposing waits for the job to end.
/// </summary>
public class BackupJob : IDisposable
{
    private Thread thread;
    private event EventHandler<ProgressEventArgs> Progress;

    public BackupJob(Session session)
    {
    }

    public void AddProgressHandler(EventHandler<ProgressEventArgs> handler)
    {
        Progress += handler;
    }

    public void Start(IValidator target, List<FileEntry> files)
    {
        thread = new Thread(() => Run((Session)target, files));
        thread.Start();
    }

    private void Run(Session target, List<FileEntry> files)
    {
        foreach (FileEntry file in files)
        {
            try
            {
                target.Upload(file);
            }
            catch (Exception ex)
            {
                ConsoleOutput2.WriteError("{0}", ex.Message);
                continue;
            }
            EventHandler<ProgressEventArgs> progress = Progress;
            if (progress != null)
            {
                progress(this, new ProgressEventArgs(file));
            }
        }
    }

    public bool IsRunning()
    {
        return thread != null && thread.IsAlive;
    }

    public void Dispose()
    {
        if (thread != null)
        {
            thread.Join();
        }
    }
}
