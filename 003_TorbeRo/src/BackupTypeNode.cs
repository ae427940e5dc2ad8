/*
 * Sets up the five-column list shown for backup types: a 300-pixel type column, a 150-pixel date
 * column, then three 100-pixel columns for last compressed size, compression and encryption. The
 * placeholder row from CreateRetrievingItem and the lazily built sorter both follow this column
 * order. The sorter's default column 1 is therefore the date column.
 */
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

public class BackupTypeNode : ListNodeBase {
    public override ColumnHeader[] CreateColumnHeaders() {
        ColumnHeader colName =
            new ColumnHeader {
                                 Text = Resources.strColumnBackupType,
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

    public override VirtualListItem CreateRetrievingItem() {
        // The placeholder has one cell per header, the retrieving text first and four empty cells,
        // so it lines up with the five columns. A column added to CreateColumnHeaders needs a
        // matching cell here.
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

    public override ListSorter GetSorter() {
        // The sorter is built once and cached in the inherited sorter field. Later calls hand back
        // the same instance, so a column or order the user picks on it is kept.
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
}
