/*
 * Supplies a five-column list layout for backups, with headers for backup type, date, last
 * compressed size, compressed and encrypted taken from resources. It also provides a selected
 * placeholder row for while data loads, and a sorter that is created on first request and then
 * reused.
 */
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

public class BackupListView : ListNodeBase
{
    public override ColumnHeader[] CreateColumns()
    {
        ColumnHeader type = new ColumnHeader();
        type.Text = Resources.strColumnBackupType;
        type.Width = 300;

        ColumnHeader date = new ColumnHeader();
        date.Text = Resources.strDate;
        date.Width = 150;

        ColumnHeader size = new ColumnHeader();
        size.Text = Resources.strColumnLastCompressedSize;
        size.Width = 100;

        ColumnHeader compressed = new ColumnHeader();
        compressed.Text = Resources.strColumnCompressed;
        compressed.Width = 100;

        ColumnHeader encrypted = new ColumnHeader();
        encrypted.Text = Resources.strColumnEncrypted;
        encrypted.Width = 100;

        return new ColumnHeader[] { type, date, size, compressed, encrypted }; 
    }

    public override VirtualListItem CreateLoadingItem()
    {
        // The placeholder puts the retrieving-data text in the first column and blanks in the
        // other four, so it matches the five headers built above.
        VirtualListItem item = new VirtualListItem(new string[] { Resources.strRetrievingData, string.Empty, string.Empty, string.Empty, string.Empty }, 3);
        item.SetSelected(true);
        return item;
    }

    public override ListSorter GetItemComparer()
    {
        // The sorter is kept in the inherited field, so every call after the first returns the
        // same instance.
        return listViewItemSorter ?? (listViewItemSorter = new ListSorter());
    }
}
