using System;
using TorbeRo.Backup.Engine;

namespace TorbeRo.Backup
{
    /// <summary>
    /// A part planned by MultipartUploadPlanner (kept out of the namespaces the console imports, where Windows
    /// Forms has a type of this name).
    /// </summary>
    public class ItemCheckedEventArgs : EventArgs
    {
        public ItemCheckedEventArgs(RemoteItem data)
        {
            Data = data;
        }

        public RemoteItem Data { get; private set; }
    }
}
