using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// A progress or result message of a maintenance command (such as shrinking the history database).
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
