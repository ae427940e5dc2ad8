/// <summary>
/// An Exchange mailbox database.
/// </summary>
public class StandardExchangeDatabase : ExchangeDatabaseWithLogs
{
    public StandardExchangeDatabase(string name, string filePath, string logFolderPath) : base(name, filePath, logFolderPath)
    {
    }
}
