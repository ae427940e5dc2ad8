/*
 * Sets up the file backup list: a 300-pixel name column, a 150-pixel date column, then three
 * 100-pixel columns for last compressed size, compression and encryption. The default sorter and
 * the retrieving placeholder are both built against this five-column order, so sort column 1 is
 * the date.
 */
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

public class FileBackupsNode : ListNodeBase {
    public override ColumnHeader[] CreateColumnHeaders() {
        ColumnHeader colName =
            new ColumnHeader {
                                 Text = Resources.strColumnName,
                                 Width = 300
                             };

        ColumnHeader colDate =
            new ColumnHeader {
                                 Text = Resources.strDate,
                                 Width = 150
                             };
        ColumnHeader colCompressedSize =
            new ColumnHeader {
                                 Text = Resources.strColumnLastCompressedSize,
                                 Width = 100
                             };

        ColumnHeader colCompression =
            new ColumnHeader {
                                 Text = Resources.strColumnCompressed,
                                 Width = 100
                             };

        ColumnHeader colEncryption =
            new ColumnHeader {
                                 Text = Resources.strColumnEncrypted,
                                 Width = 100
                             };

        return new[] {
                         colName,
                         colDate,
                         colCompressedSize,
                         colCompression,
                         colEncryption
                     };
    }

    public override ListSorter GetSorter() {
        // The sorter is created on the first call and stored in the inherited field. Every later
        // call returns that instance, so changes made to it persist.
        ListSorter tmp = sorter;
        if (tmp == null) {
            var sortingFilter = new ListSorter();

            // Default sorting mode - descending order of the date
            sortingFilter.SortColumn = 1;
            sortingFilter.SortOrder = SortOrder.Descending;
            tmp = sorter = sortingFilter;
        }

        return tmp;
    }

    public override VirtualListItem CreateRetrievingItem() {
        // Five cells match the five headers: the retrieving text, then four blanks.
        VirtualListItem row = new VirtualListItem(new[] {
                                  Resources.strRetrievingData,
                                  string.Empty,
                                  string.Empty,
                                  string.Empty,
                                  string.Empty
                              }, 3);
        row.SetSelected(true);

        return row;
    }
}
