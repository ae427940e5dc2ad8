/// <summary>
/// Which VM backups a history path is looked up in.
/// </summary>
public enum HistorySearchMode
{
    VMware,
    HyperV
}
