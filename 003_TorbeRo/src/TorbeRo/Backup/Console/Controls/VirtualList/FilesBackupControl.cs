using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

namespace TorbeRo.Backup.Console.Controls.VirtualList
{
    /// <summary>
    /// The right-hand panel of a folder of backed-up files: the files, and below them the versions of
    /// the selected file.
    /// </summary>
    public class FilesBackupControl : VirtualListPanel
    {
        public readonly ListView versionsView = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
        private readonly ColumnSorter versionSorter = new ColumnSorter(1, SortOrder.Descending);

        public FilesBackupControl() : base(new FileBackupsNode())
        {
            SplitContainer split = new SplitContainer { Orientation = Orientation.Horizontal, Dock = DockStyle.Fill };
            Controls.Remove(virtualListView.LV);
            split.Panel1.Controls.Add(virtualListView.LV);
            split.Panel2.Controls.Add(versionsView);
            Controls.Add(split);
            foreach (string column in new[] { Resources.strColumnName, Resources.strDate, Resources.strColumnLastSize, Resources.strColumnLastCompressedSize, Resources.strColumnEncrypted, Resources.strColumnBackupType })
            {
                versionsView.Columns.Add(column, 120);
            }
            versionsView.SmallImageList = ShellImageCache.GetSmallImageList();
            versionsView.ListViewItemSorter = versionSorter;
            virtualListView.LV.SelectedIndexChanged += (s, e) =>
            {
                FileVersionItem file = SelectedItem as FileVersionItem;
                if (file != null)
                {
                    file.GetValue();
                }
            };
        }

        public void SetVersions(List<VersionListItem> versions)
        {
            versionsView.ListViewItemSorter = versions.Count == 1 && versions[0].GetVersion() == null ? null : versionSorter;
            versionsView.Items.Clear();
            versionsView.Items.AddRange(versions.ToArray());
        }
    }
}
