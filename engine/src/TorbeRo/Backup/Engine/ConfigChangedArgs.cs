using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Carries no data; raising the event is the whole message.
    /// </summary>
    public class ConfigChangedArgs : EventArgs
    {
    }
}
