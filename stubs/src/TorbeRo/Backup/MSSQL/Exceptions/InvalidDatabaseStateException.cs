// Stand-in for the SQL Server client's error on backing up a database that is not online.
using System;

namespace TorbeRo.Backup.MSSQL.Exceptions
{
    public class InvalidDatabaseStateException : Exception
    {
        public InvalidDatabaseStateException(string message) : base(message)
        {
        }
    }
}
