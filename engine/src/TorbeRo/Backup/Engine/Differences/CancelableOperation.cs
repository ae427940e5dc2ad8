namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Lets another thread ask a running operation to stop.
    /// </summary>
    public class CancelableOperation
    {
        private volatile bool cancelled;

        public bool IsCancelled
        {
            get { return cancelled; }
        }

        public void Cancel()
        {
            cancelled = true;
        }
    }
}
