/// <summary>
/// An Exchange database with its own log folder (a public folder database; the mailbox one is StandardExchangeDatabase).
/// </summary>
public class ExchangeDatabaseWithLogs : IExchangeDatabaseItem
{
    public ExchangeDatabaseWithLogs(string name, string filePath, string logFolderPath)
    {
        Name = name;
        FilePath = filePath;
        LogFolderPath = logFolderPath;
    }

    public string Name { get; private set; }
    public string FilePath { get; private set; }
    public string LogFolderPath { get; private set; }

    public override string ToString()
    {
        return Name;
    }
}
