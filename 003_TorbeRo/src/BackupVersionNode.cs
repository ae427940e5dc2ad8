/*
 * Wraps a StorageItem as a six-column virtual list row with a fixed icon. Columns 1, 2 and 3 sort
 * by the stored date, size and original size, and the other columns sort by their display text
 * through ListSorter.
 */
using System;

public class BackupVersionNode : VirtualListItem, IItemComparer
{
    public BackupVersionNode(BackupNodeBase node, StorageItem storageItem) : base(storageItem)
    {
        folderNode = node;
        imageIndex = 0;
    }

    public StorageItem GetFolderNode()
    {
        return (StorageItem)data;
    }

    /// <summary>
    /// The cast requires other to be a BackupVersionNode. Comparing raw numbers keeps columns 2 and
    /// 3 in byte order rather than in the text order of formatted sizes.
    /// </summary>
    public int Compare(VirtualListItem other, int column)
    {
        BackupVersionNode otherNode = (BackupVersionNode)other;
        switch (column)
        {
            case 1:
                return GetFolderNode().Date.CompareTo(otherNode.GetFolderNode().Date);
            case 2:
                return GetFolderNode().Size.CompareTo(otherNode.GetFolderNode().Size);
            case 3:
                return GetFolderNode().OriginalSize.CompareTo(otherNode.GetFolderNode().OriginalSize);
            default:
                return ListSorter.Compare(GetSubItems()[column], other.GetSubItems()[column]);
        }
    }

    public override string[] GetSubItems()
    {
        // Column order is database name, local date, size, original size, compressed, encrypted;
        // Compare's indexes follow it.
        DateTime date = GetFolderNode().Date.ToLocalTime();
        string dateText = date.ToShortDateString() + Localization.StringTable.DateTimeSeparator() + date.ToShortTimeString();
        return new string[]
        {
            GetFolderNode().Database.Name,
            dateText,
            DisplayFormatter.FormatSize(GetFolderNode().Size),
            DisplayFormatter.FormatSize(GetFolderNode().OriginalSize),
            DisplayFormatter.GetYesNoText(GetFolderNode().IsCompressed),
            DisplayFormatter.GetYesNoText(GetFolderNode().IsEncrypted)
        };
    }
}
