using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The upload queue changed (an operation was added or has run).
    /// </summary>
    public class QueueChangedArgs : EventArgs
    {
    }
}
