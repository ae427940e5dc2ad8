using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// A plan's storage account is not set or no longer exists.
    /// </summary>
    public class MissingStorageAccountException : Exception
    {
        public MissingStorageAccountException(string message) : base(message)
        {
        }
    }
}
