using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Console.Controls.VirtualList
{
    /// <summary>
    /// A right-hand panel of the storage page: the rows of the selected node.
    /// </summary>
    public class VirtualListPanel : UserControl, IRestoreListView<VirtualListItem>
    {
        public readonly VirtualListView virtualListView;
        private BackupNodeBase folderNode;

        public VirtualListPanel(ListNodeBase manager)
        {
            VirtualListViewManager = manager;
            virtualListView = new VirtualListView(manager);
            Controls.Add(virtualListView.LV);
        }

        public List<VirtualListItem> Elements { set { virtualListView.SetItems(value); } }

        public ListNodeBase VirtualListViewManager { get; private set; }

        public Control Control { get { return this; } }

        public VirtualListItem SelectedItem
        {
            get { return virtualListView.LV.SelectedIndices.Count == 1 ? virtualListView.GetItem(virtualListView.LV.SelectedIndices[0]) : null; }
        }

        public void SelectItem(VirtualListItem item)
        {
            for (int i = 0; i < virtualListView.Count; i++)
            {
                if (virtualListView.GetItem(i) == item)
                {
                    virtualListView.LV.SelectedIndices.Add(i);
                }
            }
        }

        public DateTime GetPointInTime() { return DateTime.Now; }

        public RestorePlanType GetDataType() { return folderNode.GetRestorePlanType(); }

        public List<BackupContext2> GetCheckedItems()
        {
            List<BackupContext2> items = new List<BackupContext2>();
            foreach (int index in virtualListView.LV.SelectedIndices)
            {
                BackupContext2 item = virtualListView.GetItem(index).GetValue() as BackupContext2;
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        public BaseRestorePlan GetRestorePlan() { return folderNode.CreateRestorePlan(); }

        public BackupNodeBase FolderNode { set { folderNode = value; } }
    }
}
