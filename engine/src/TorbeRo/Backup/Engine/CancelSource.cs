using TorbeRo.Base.StreamImpl;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The stop request of a run.
    /// </summary>
    public class CancelSource : ICancelable
    {
        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            IsCanceled = true;
        }
    }
}
