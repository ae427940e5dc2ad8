/// <summary>
/// Compares a VirtualListItem on the given column and returns a signed int ordering result.
/// </summary>
public interface IItemComparer
{
    int Compare(VirtualListItem item, int column);
}
