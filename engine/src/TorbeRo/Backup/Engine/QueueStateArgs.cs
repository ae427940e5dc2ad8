using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The state of the upload queue: IsFatal() whether it stopped on a fatal error.
    /// </summary>
    public class QueueStateArgs : EventArgs
    {
        private readonly bool fatal;

        public QueueStateArgs(bool fatal)
        {
            this.fatal = fatal;
        }

        public bool IsFatal() { return fatal; }
    }
}

namespace TorbeRo.Backup.Engine
{
    public delegate void QueueStateHandler(object sender, QueueStateArgs e);
}
