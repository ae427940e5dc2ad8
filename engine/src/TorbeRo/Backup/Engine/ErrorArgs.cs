using System;

namespace TorbeRo.Backup.Engine
{
    public class ErrorArgs : EventArgs
    {
        private readonly Exception error;

        /// <summary>
        /// GetError returns the exception given here unchanged, null included.
        /// </summary>
        public ErrorArgs(Exception error) { this.error = error; }

        public Exception GetError() { return error; }
    }
}
