/*
 * Wraps a BackupItem as a row of a virtual list. The constructor picks an icon and caches a type
 * label from the backup type. GetSubItems builds the five column texts each time it is called.
 * Compare sorts on the stored values for the date and size columns and on the display text for the
 * others. Full backups are drawn in bold.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Utils;

public class BackupItemNode : VirtualListItem, IItemComparer
{
    private readonly string backupTypeName;

    public BackupItemNode(BackupNodeBase node, BackupItem backupItem) : base(backupItem)
    {
        folderNode = node;
        // Full and differential backups get their own icons; any other type falls back to image 0.
        switch (backupItem.BackupType)
        {
            case BackupType.Full:
                imageIndex = 13;
                break;
            case BackupType.Differential:
                imageIndex = 14;
                break;
            default:
                imageIndex = 0;
                break;
        }
        backupTypeName = TorbeRo.Backup.Engine.Status.SizeFormatter.FormatBackupType(backupItem.BackupType);
    }

    public BackupItem GetFolderNode()
    {
        return (BackupItem)data;
    }

    /// <summary>
    /// The cast requires other to be a BackupItemNode. Column 1 compares stored dates and column 2
    /// byte sizes, so the order does not depend on formatted or local text.
    /// </summary>
    public int Compare(VirtualListItem other, int column)
    {
        BackupItemNode otherNode = (BackupItemNode)other;
        switch (column)
        {
            case 1:
                return GetFolderNode().Date.CompareTo(otherNode.GetFolderNode().Date);
            case 2:
                return GetFolderNode().Size.CompareTo(otherNode.GetFolderNode().Size);
            default:
                return ListSorter.Compare(GetSubItems()[column], other.GetSubItems()[column]);
        }
    }

    public override string[] GetSubItems()
    {
        // The stored date is shown in local time. The column order (type, date, size, compressed,
        // encrypted) is what Compare's column indexes refer to.
        DateTime date = GetFolderNode().Date.ToLocalTime();
        string dateText = date.ToShortDateString() + Localization.StringTable.DateTimeSeparator() + date.ToShortTimeString();
        string sizeText = DisplayFormatter.FormatSize(GetFolderNode().Size);
        return new string[]
        {
            backupTypeName,
            dateText,
            sizeText,
            DisplayFormatter.GetYesNoText(GetFolderNode().IsCompressed),
            DisplayFormatter.GetYesNoText(GetFolderNode().IsEncrypted)
        };
    }

    public override ListViewItem GetListViewItem()
    {
        ListViewItem listItem = base.GetListViewItem();
        if (GetFolderNode().BackupType == BackupType.Full)
        {
            // A new Font is built from the item's current font with the bold style.
            listItem.Font = new Font(listItem.Font, FontStyle.Bold);
        }
        return listItem;
    }
}
