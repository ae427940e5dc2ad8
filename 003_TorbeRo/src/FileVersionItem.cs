/*
 * A list row for one backed-up file whose value is a BackupVersion2; it supplies the row's five
 * cells, its icon, per-column comparison and checkbox toggling. GetValue shows the file's versions
 * in the owning node's FilesBackupControl. Cached versions appear at once; otherwise a placeholder
 * appears while a BackgroundWorker builds one VersionListItem per version. On completion the list
 * is stored and shown only if this row is still the single selected row, and m_bRetrievingDetails
 * stops a second worker starting while one runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TorbeRo.Backup.Console.Controls.VirtualList;
using TorbeRo.Backup.Console.Properties;

public class FileVersionItem : VirtualListItem, IItemComparer {
    public new BackupVersion2 GetFolderNode() {
        return (BackupVersion2)base.GetValue();
    }

    #region Sorting
    public override int GetImageIndex() {
        // The icon index comes from the shell image cache, looked up by the file's name.
        return ShellImageCache.GetImageIndexOnUiThread(GetFolderNode().GetName());
    }

    public int Compare(VirtualListItem other, int columnIndex) {
        var otherVersion = (FileVersionItem)other;
        // If either row lacks version info, every column falls back to comparing the displayed
        // text.
        if (GetFolderNode().GetVersionInfo() == null || otherVersion.GetFolderNode().GetVersionInfo() == null) {
            return ListSorter.CompareText(GetSubItems()[columnIndex], other.GetSubItems()[columnIndex]);
        }
        switch (columnIndex) {
            case 1:
                return GetFolderNode().GetVersionInfo().GetDate().CompareTo(otherVersion.GetFolderNode().GetVersionInfo().GetDate());
            case 2: {
                // A missing original size counts as -1, so it sorts below any real size, including
                // 0.
                long item1 = GetFolderNode().GetVersionInfo().OriginalSize ?? -1;
                long item2 = otherVersion.GetFolderNode().GetVersionInfo().OriginalSize ?? -1;
                return item1.CompareTo(item2);
            }
            case 3:
                return GetFolderNode().GetVersionInfo().CompressedSize.CompareTo(otherVersion.GetFolderNode().GetVersionInfo().CompressedSize);
            default:
                // Column 0, column 4 and any other index compare the cell text.
                return ListSorter.CompareText(GetSubItems()[columnIndex], other.GetSubItems()[columnIndex]);
        }
    }
    #endregion

    #region Implementation
    public override string[] GetSubItems() {
        string date = string.Empty;
        string sizeCompressed = string.Empty;
        string size = string.Empty;
        string encrypted = string.Empty;

        // Without version info, the date, size and encryption cells stay empty.
        if (GetFolderNode().GetVersionInfo() != null) {
            // The date cell joins the short date and short time with a localized separator.
            date = GetFolderNode().GetVersionInfo().GetDate().ToShortDateString() + Localization.StringTable.DateTimeSeparator() +
                   GetFolderNode().GetVersionInfo().GetDate().ToShortTimeString();
            size = DisplayFormatter.FormatNullableSize(GetFolderNode().GetVersionInfo().OriginalSize);
            sizeCompressed = DisplayFormatter.FormatSize(GetFolderNode().GetVersionInfo().CompressedSize);
            encrypted = DisplayFormatter.FormatNullableSize(GetFolderNode().GetVersionInfo().IsEncrypted);
        }

        // A cell for each of the file list's five columns.
        return new[] {
                         GetFolderNode().GetName(),
                         date,
                         size,
                         sizeCompressed,
                         encrypted
                     };
    }

    public override void ToggleStateImage() {
        // The base toggle runs first. Read-only files then keep the state the base left; others
        // flip the state image, where 0 becomes 1 and any nonzero value becomes 0.
        base.ToggleStateImage();

        if (GetFolderNode().IsReadOnly()) {
            return;
        }

        SetStateImageIndex(GetStateImageIndex() != 0 ? 0 : 1);
    }
    #endregion

    #region Create

    public FileVersionItem(BackupNodeBase parent, BackupVersion2 file) : base(file) {
        // folderNode is the owning tree node. Its right panel is cast to FilesBackupControl
        // wherever versions are shown.
        this.folderNode = parent;
    }
    #endregion

    #region fields

    /// <summary>
    /// m_versions caches the built version rows and stays null until a worker has finished
    /// successfully.
    /// </summary>
    List<VersionListItem> m_versions;
    private bool m_bRetrievingDetails;

    #endregion

    public new void GetValue() {
        // Once loaded, the cached list goes straight to the panel and no worker starts.
        if (m_versions != null) {
            var parent = (FilesBackupControl)this.folderNode.GetRightPanel();

            parent.SetVersions(m_versions);

            return;
        }

        // The placeholder row has no state image (-1) and stays in the panel until the worker's
        // result replaces it.
        var emptyRow = new VersionListItem {
                                  Text = Resources.strRetrievingData,
                                  ImageIndex = 3,
                                  StateImageIndex = -1
                              };

        var versions = new List<VersionListItem>(1);
        versions.Add(emptyRow);

        var parent1 = (FilesBackupControl)this.folderNode.GetRightPanel();
        parent1.SetVersions(versions);
        this.RetrieveDetails();
    }

    #region Details retrieval

    private void RetrieveDetails() {
        // A call made while a worker is running returns at once; the running worker delivers the
        // result.
        if (this.m_bRetrievingDetails) {
            return;
        }

        // The flag is set before the worker starts and is cleared only in the completion handler.
        this.m_bRetrievingDetails = true;

        var bWorker = new System.ComponentModel.BackgroundWorker();
        bWorker.DoWork += new DoWorkEventHandler(BWorker_DoWork);
        bWorker.RunWorkerCompleted += this.RetrieveDetails_OnCompleted;
        bWorker.RunWorkerAsync();
    }

    void RetrieveDetails_OnCompleted(object sender, RunWorkerCompletedEventArgs e) {
        // The flag is cleared before the error check, so a failed load can be retried by the next
        // GetValue. On error m_versions stays null and the placeholder remains.
        this.m_bRetrievingDetails = false;

        if (e.Error != null) {
            return;
        }
        m_versions = (List<VersionListItem>)e.Result;

        // The list is shown only when exactly one row is selected and that row is this item;
        // otherwise it is just cached for the next selection.
        if (((FilesBackupControl)folderNode.GetRightPanel()).virtualListView.LV.SelectedIndices.Count == 1) {
            int iCurIdx = ((FilesBackupControl)folderNode.GetRightPanel()).virtualListView.LV.SelectedIndices[0];

            if (((FilesBackupControl)folderNode.GetRightPanel()).virtualListView.GetItem(iCurIdx) == this) {
                var parent = (FilesBackupControl)this.folderNode.GetRightPanel();
                parent.SetVersions(m_versions);
            }
        }
    }

    /// <summary>
    /// Runs on a worker thread. The list is built locally and handed back as the result, so
    /// m_versions is only assigned once it is complete.
    /// </summary>
    private void BWorker_DoWork(object sender, DoWorkEventArgs e) {
        Initializer.EnsureInitialized();
        // The capacity is sized to the version count. Each VersionListItem is linked back to this
        // row through SetFileItem.
        var versions = new List<VersionListItem>(this.GetFolderNode().GetVersions().Count);

        foreach (var value in this.GetFolderNode().GetVersions()) {
            var newVersion = new VersionListItem();
            newVersion.SetVersion(value);
            newVersion.SetFileItem(this);
            versions.Add(newVersion);
        }
        e.Result = versions;
    }
    #endregion
}
