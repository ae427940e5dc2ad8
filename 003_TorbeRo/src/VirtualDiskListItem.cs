/*
 * Shows a virtual disk, held in the base item's Object, as a five-column row: title, local
 * modified time, size, used size and memory size. Sorting compares the raw time and size for
 * columns 1 and 2, and the text for the other columns.
 */
using System;
using TorbeRo.Base.VM.Vsphere;

public class VirtualDiskListItem : VirtualListItem, IItemComparer
{
    public int Compare(VirtualListItem item, int column)
    {
        VirtualDiskListItem otherNode = (VirtualDiskListItem)item;

        switch (column)
        {
            // Raw values are compared so that sizes order by magnitude rather than by their
            // formatted text, for example "9 MB" against "10 GB".
            case 1: return GetFolderNode().GetModifyTime().CompareTo(otherNode.GetFolderNode().GetModifyTime());
            case 2: return GetFolderNode().GetSize().CompareTo(otherNode.GetFolderNode().GetSize());
            default:
                // Compares this row's text with the other row's text at the same column.
                return ListSorter.CompareText(GetSubItems()[column], item.GetSubItems()[column]);
        }
    }
    
    public VirtualDisk2 GetFolderNode()
    {
        return (VirtualDisk2)this.Object;
    }

    public override string[] GetSubItems()
    {
        // The modified time is converted to local time before being split into short date and
        // short time strings.
        DateTime localTimestamp = GetFolderNode().GetModifyTime().ToLocalTime();
        string modifiedDate = localTimestamp.ToShortDateString() + Constants.SpaceChar + localTimestamp.ToShortTimeString();
        return new string[] { GetFolderNode().GetTitle(), modifiedDate, DisplayFormatter.FormatSize(GetFolderNode().GetSize()), DisplayFormatter.FormatSize(GetFolderNode().GetUsedSize()), DisplayFormatter.FormatSize(GetFolderNode().GetMemorySize()) };
    }

    public VirtualDiskListItem(VirtualDisk2 vm)
        :base(vm)
    {
        imageIndex = 0;            
    }
}
