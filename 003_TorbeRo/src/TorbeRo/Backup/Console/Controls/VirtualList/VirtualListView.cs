using System.Collections.Generic;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls.VirtualList
{
    /// <summary>
    /// A list view in virtual mode over storage rows, with the columns and order of its ListNodeBase;
    /// a click on a column sorts by it, a second click reverses.
    /// </summary>
    public class VirtualListView
    {
        public readonly ListView LV = new ListView { View = View.Details, VirtualMode = true, FullRowSelect = true, HideSelection = false, Dock = DockStyle.Fill };
        private readonly ListNodeBase manager;
        private List<VirtualListItem> items = new List<VirtualListItem>();

        public VirtualListView(ListNodeBase manager)
        {
            this.manager = manager;
            LV.Columns.AddRange(manager.CreateColumns());
            LV.SmallImageList = ShellImageCache.GetSmallImageList();
            // Virtual mode asks for each row when it is drawn. SetItems keeps VirtualListSize
            // equal to items.Count, so e.ItemIndex stays within the list.
            LV.RetrieveVirtualItem += (s, e) => e.Item = items[e.ItemIndex].GetListViewItem();
            LV.ColumnClick += (s, e) =>
            {
                ListSorter sorter = manager.GetItemComparer();
                sorter.SortOrder = sorter.SortColumn == e.Column && sorter.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                sorter.SortColumn = e.Column;
                SetItems(items);
            };
        }

        public int Count { get { return items.Count; } }

        public VirtualListItem GetItem(int index) { return items[index]; }

        public void SetItems(List<VirtualListItem> list)
        {
            // Sorts a copy, so the caller's list keeps its order. Null gives an empty list.
            items = new List<VirtualListItem>(list ?? new List<VirtualListItem>());
            items.Sort(manager.GetItemComparer());
            // Selected indices point into the old order, so they are dropped.
            LV.SelectedIndices.Clear();
            LV.VirtualListSize = items.Count;
            LV.Invalidate();
        }
    }
}
