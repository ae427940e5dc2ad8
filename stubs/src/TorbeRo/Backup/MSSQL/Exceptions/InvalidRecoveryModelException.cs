// Stand-in for the SQL Server client's error on a log backup of a database in the simple recovery model.
using System;

namespace TorbeRo.Backup.MSSQL.Exceptions
{
    public class InvalidRecoveryModelException : Exception
    {
        public InvalidRecoveryModelException(string message) : base(message)
        {
        }
    }
}
