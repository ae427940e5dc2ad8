using System;

namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// A step of the snapshot service (taking, reading, releasing a snapshot), as text.
    /// </summary>
    public class StatusEventArgs : EventArgs
    {
        private readonly string message;

        public StatusEventArgs(string message)
        {
            this.message = message;
        }

        public string GetMessage() { return message; }

        public string GetDescription() { return message; }
    }
}
