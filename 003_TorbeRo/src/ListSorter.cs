using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// The order of a storage list: rows compare themselves on the sort column (IItemComparer).
/// </summary>
public class ListSorter : IComparer<VirtualListItem>
{
    public int SortColumn { get; set; }
    public SortOrder SortOrder { get; set; } = SortOrder.Ascending;

    public int Compare(VirtualListItem x, VirtualListItem y)
    {
        // Only x needs to implement IItemComparer. Without it, or with SortOrder None, all rows
        // compare equal.
        IItemComparer comparer = x as IItemComparer;
        if (comparer == null || SortOrder == SortOrder.None)
        {
            return 0;
        }
        int result = comparer.Compare(y, SortColumn);
        // Ascending uses x's own comparison against y; Descending negates that result.
        return SortOrder == SortOrder.Descending ? -result : result;
    }

    public static int Compare(string x, string y)
    {
        // Case-insensitive in the current culture, so the order can differ between user locales.
        return string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
    }

    public static int CompareText(string x, string y) { return Compare(x, y); }
}
