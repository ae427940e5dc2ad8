/// <summary>
/// An Exchange database of this server as the database page lists it: its name and data file.
/// </summary>
public interface IExchangeDatabaseItem
{
    string Name { get; }
    string FilePath { get; }
}
