using System;

namespace TorbeRo.Backup.Engine.Status.Error
{
    /// <summary>
    /// The plan's storage account does not exist.
    /// </summary>
    public class AccountNotDefinedException : Exception
    {
        public AccountNotDefinedException() : base("The storage account of the plan is not defined.")
        {
        }
    }
}
