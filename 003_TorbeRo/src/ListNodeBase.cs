using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

/// <summary>
/// The columns, the "retrieving" row and the order of a storage list.
/// </summary>
public class ListNodeBase
{
    protected ListSorter listViewItemSorter;
    protected ListSorter sorter;

    /// <summary>
    /// An override may target either name in each pair, because the first name calls the second.
    /// </summary>
    public virtual ColumnHeader[] CreateColumns() { return CreateColumnHeaders(); }

    public virtual ColumnHeader[] CreateColumnHeaders() { return new ColumnHeader[0]; }

    public virtual VirtualListItem CreateLoadingItem() { return CreateRetrievingItem(); }

    /// <summary>
    /// A single row showing the "retrieving" text, used while data is still loading.
    /// </summary>
    public virtual VirtualListItem CreateRetrievingItem() { return new VirtualListItem(new[] { Resources.strRetrievingData }, 3); }

    /// <summary>
    /// Builds a new item on every read, so two reads never return the same instance.
    /// </summary>
    public VirtualListItem ParentItem { get { return CreateLoadingItem(); } }

    public virtual ListSorter GetItemComparer() { return GetSorter(); }

    /// <summary>
    /// Created on first use and then reused, so the sort column and order persist between calls.
    /// </summary>
    public virtual ListSorter GetSorter() { return sorter ?? (sorter = new ListSorter()); }
}
