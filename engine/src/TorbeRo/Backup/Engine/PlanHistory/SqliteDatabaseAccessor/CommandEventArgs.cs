using System;

namespace TorbeRo.Backup.Engine.PlanHistory.SqliteDatabaseAccessor
{
    /// <summary>
    /// A message from a database command (ShrinkDatabase).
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
