/*
 * Sets up the six-column full backup list: 150-pixel name and date columns, then 100-pixel columns
 * for full backup size, backup size, compression and encryption. The placeholder row has six cells
 * to match. The sorter is created on first request with ListSorter's own defaults, unlike the
 * date-descending sorters of the five-column lists.
 */
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

public class FullBackupNode : ListNodeBase {
    public override ColumnHeader[] CreateColumnHeaders() {
        ColumnHeader colName =
            new ColumnHeader {
                                 Text = Resources.strColumnName,
                                 Width = 150
                             };

        ColumnHeader colDate =
            new ColumnHeader {
                                 Text = Resources.strDate,
                                 Width = 150
                             };

        ColumnHeader colSizeFullBackup =
            new ColumnHeader {
                                 Text = Resources.strColumnFullBackupSize,
                                 Width = 100
                             };
        ColumnHeader colSizeCompressed =
            new ColumnHeader {
                                 Text = Resources.strColumnBackupSize,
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
                         colSizeFullBackup,
                         colSizeCompressed,
                         colCompression,
                         colEncryption
                     };
    }

    public override VirtualListItem CreateRetrievingItem() {
        // Six cells, the retrieving text and five blanks, match the six headers.
        VirtualListItem row = new VirtualListItem(new[] {
                                  Resources.strRetrievingData,
                                  string.Empty,
                                  string.Empty,
                                  string.Empty,
                                  string.Empty,
                                  string.Empty
                              }, 3);
        row.SetSelected(true);

        return row;
    }

    public override ListSorter GetSorter() {
        // The sorter is created once and cached in the inherited field; no column or order is set
        // here.
        return sorter ?? (sorter = new ListSorter());
    }
}
