using System;

namespace TorbeRo.Backup.Engine.Status
{
    /// <summary>
    /// The stop request of a long operation, which tells its progress.
    /// </summary>
    public abstract class CancelToken
    {
        public bool Cancelled { get; private set; }

        public event EventHandler<ProgressInfo> ProgressChanged;

        public void Cancel()
        {
            Cancelled = true;
        }

        public void ReportProgress(int progress)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressInfo { Progress = progress });
            }
        }
    }
}
