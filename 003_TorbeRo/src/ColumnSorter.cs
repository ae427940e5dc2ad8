/*
 * Orders VersionListItem rows by one of six properties of their FileVersion: name, date, original
 * size, compressed size, encryption or differential flag. SortColumn and SortOrder are plain
 * settable properties that Compare reads on every call, so changing them and re-sorting reorders
 * the list. A SortOrder other than Ascending or Descending makes every pair compare equal.
 */
using System;
using System.Collections;
using System.Windows.Forms;

class ColumnSorter : IComparer {
  protected int sortColumn;

  public int SortColumn {
    get { return sortColumn; }
    set { sortColumn = value; }
  }

  protected SortOrder sortOrder;

  public SortOrder SortOrder {
    get { return sortOrder; }
    set { sortOrder = value; }
  }

  // Class constructor. By default the first column
  // is sorted in ascending order.
  public ColumnSorter() :
    this(0, SortOrder.Ascending) {
  }

  // Class constructor. Parameters specify the column to
  // sort and the sort order.
  public ColumnSorter(int column, SortOrder order) {
    SortColumn = column;
    SortOrder = order;
  }
  public int Compare(object x, object y) {
    // Both arguments are cast to VersionListItem, so any other item type in the sorted list throws
    // InvalidCastException here.
    FileVersion itemX = ((VersionListItem)x).GetVersion();
    FileVersion itemY = ((VersionListItem)y).GetVersion();

    int iResult = 0;

    // When both rows hold the same version, the result is 0 whatever the column or direction.
    if (itemX == itemY)
      return 0;

    // A SortColumn outside 0 to 5 leaves iResult at 0, so all rows compare equal.
    switch (SortColumn) {
      case 0: // name
        iResult = String.Compare(itemX.GetFile().GetName(), itemY.GetFile().GetName(), StringComparison.InvariantCultureIgnoreCase);
        break;
      case 1: //date
        iResult = DateTime.Compare(itemX.GetDate(), itemY.GetDate());
        break;
      case 2: // size
        // A missing original size sorts before any known size, and two missing sizes are equal.
        // For example, null against 500 gives -1 ascending and 1 descending.
        if (itemX.OriginalSize == null)
          iResult = itemY.OriginalSize == null ? 0 : -1;
        else
        if (itemY.OriginalSize == null)
          iResult = 1;
        else
          iResult = CompareLongs(itemX.OriginalSize.Value, itemY.OriginalSize.Value);
        break;
      case 3: // compressed size
        iResult = CompareLongs(itemX.CompressedSize, itemY.CompressedSize);
        break;
      case 4: // encryption
        // This gives the ascending order unknown, then unencrypted, then encrypted. For example, X
        // false against Y true gives -1, X true against Y false gives 1, and equal known flags
        // give 0.
        if (itemX.IsEncrypted == null)
          iResult = itemY.IsEncrypted == null ? 0 : -1;
        else {
          iResult = itemX.IsEncrypted.Value || itemY.IsEncrypted == null ? 1 : -1;
          if (itemY.IsEncrypted != null &&
              itemX.IsEncrypted == itemY.IsEncrypted)
            iResult = 0;
        }
        break;
      case 5: // differential
        // Ascending puts non-differential versions before differential ones, and equal flags give
        // 0.
        iResult = itemX.IsDifferential ? 1 : -1;

        if (itemX.IsDifferential == itemY.IsDifferential)
          iResult = 0;

        break;
    }

    if (SortOrder == SortOrder.Ascending) // return the result
      return iResult;
    if (SortOrder == SortOrder.Descending) // return the negative result
      return (-1 * iResult);
    return 0;
  }

  /// <summary>
  /// Explicit comparisons yield -1, 0 or 1 without the overflow that subtracting two large longs
  /// could cause.
  /// </summary>
  private static int CompareLongs(long x, long y) {
    if (x < y) {
      return -1;
    }

    if (x > y) {
      return 1;
    }

    return 0;
  }
}
