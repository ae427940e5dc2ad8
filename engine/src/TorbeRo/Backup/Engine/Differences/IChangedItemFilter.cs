namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// An item that a transfer sends only when it changed.
    /// </summary>
    public interface IChangedItemFilter
    {
        bool IsChanged { get; }
    }
}
