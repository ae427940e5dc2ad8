/// <summary>
/// An Exchange mailbox database in a storage group, whose logs are the group's.
/// </summary>
public class StorageGroupDatabase : StandardExchangeDatabase
{
    private readonly ExchangeStorageGroupInfo m_group;

    public StorageGroupDatabase(string name, string filePath, string logFolderPath, ExchangeStorageGroupInfo group) : base(name, filePath, logFolderPath)
    {
        m_group = group;
    }

    public ExchangeStorageGroupInfo GetStorageGroup(object cancel)
    {
        return m_group;
    }
}

/// <summary>
/// A storage group of the Exchange server: its name and whether it is clustered.
/// </summary>
public class ExchangeStorageGroupInfo
{
    public string Name { get; set; }
    public bool IsClustered { get; set; }
}
