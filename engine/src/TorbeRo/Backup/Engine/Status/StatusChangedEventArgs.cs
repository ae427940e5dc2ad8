using System;

namespace TorbeRo.Backup.Engine.Status
{
    public class StatusChangedEventArgs : EventArgs
    {
    }
}
