using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal class ListViewNative {
    public struct HeaderItem {
      public int Mask;
      public int Width;
      [MarshalAs(UnmanagedType.LPTStr)]
      public string Text;
      public IntPtr Bitmap;
      public int TextMaxLength;
      public int Format;
      public int LParam;
      public int ImageIndex;
      public int Order;
    }

    const int HDI_FORMAT = 0x0004;
    const int HDF_LEFT = 0x0000;
    const int HDF_STRING = 0x4000;
    const int HDF_SORTUP = 0x0400;
    const int HDF_SORTDOWN = 0x0200;
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wParam, ref HeaderItem lParam);
    const int HDM_FIRST = 0x1200;         // Header messages
    const int HDM_GETITEM = HDM_FIRST + 11;
    const int HDM_SETITEM = HDM_FIRST + 12;


    [DllImport("user32", EntryPoint="GetWindowLong", CharSet=CharSet.Auto)]
    private static extern int GetWindowLong(IntPtr hwnd, int nIndex);
    // Constants for win api calls
    const int GWL_STYLE = (-16);
    const int WS_HSCROLL = 0x100000;
    const int WS_VSCROLL = 0x200000;

    const int LVM_FIRST = 0x1000;
    const int LVM_GETHEADER = LVM_FIRST + 31;
    const int LVM_ISITEMVISIBLE = LVM_FIRST + 182;

    /// <summary>
    /// Adds or removes the header sort arrow on one column by reading its format bits and writing
    /// them back, so other format flags survive.
    /// </summary>
    public static void SetColumnSortOrder(ListView listView, int columnIndex, SortOrder order) {
      IntPtr hHeader = SendMessage(listView.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);

      // the HDITEM structure for the requested header item
      HeaderItem columnHeader = new HeaderItem();

      // pointer to the requested item
      IntPtr pColIndex = new IntPtr(columnIndex);

      // request the format of the header item
      columnHeader.Mask = HDI_FORMAT;

      // read the header item
      SendMessage(hHeader, HDM_GETITEM, pColIndex, ref columnHeader);

      // set this header item to have the sort icon
      if (order == SortOrder.Ascending) {
        // The opposite arrow is cleared first, so the two arrow bits are never both set.
        columnHeader.Format &= ~HDF_SORTDOWN;
        columnHeader.Format |= HDF_SORTUP;
      }
      else if (order == SortOrder.Descending) {
        columnHeader.Format &= ~HDF_SORTUP;
        columnHeader.Format |= HDF_SORTDOWN;
      }
      else if (order == SortOrder.None) {
        columnHeader.Format &= ~(HDF_SORTUP | HDF_SORTDOWN);
      }
      // update the header to indicate the sorting
      SendMessage(hHeader, HDM_SETITEM, pColIndex, ref columnHeader);
    }

    /// <summary>
    /// Reads the WS_HSCROLL bit from the window style. When the handle does not exist yet it
    /// returns false instead of creating the handle.
    /// </summary>
    public static bool HasHorizontalScrollbar(Control c) {
      if (!c.IsHandleCreated)
        return false; // prevent forced handle creation

      int style = GetWindowLong(c.Handle, GWL_STYLE);
      return ((style & WS_HSCROLL) != 0);
    }

    /// <summary>
    /// Same as HasHorizontalScrollbar, but for the WS_VSCROLL bit.
    /// </summary>
    public static bool HasVerticalScrollbar(Control c) {
      if (!c.IsHandleCreated)
        return false; // prevent forced handle creation

      int style = GetWindowLong(c.Handle, GWL_STYLE);
      return ((style & WS_VSCROLL) != 0);
    }

    /// <summary>
    /// Returns whether the item with the given index is visible
    /// </summary>
    /// <param name = "LV">ListView</param>
    /// <param name = "Index">Item index</param>
    /// <returns>true if the item is visible</returns>
    public static bool IsItemVisible(ListView LV, int Index) {
      // LVM_ISITEMVISIBLE returns 1 for a visible item. Reading the handle creates it if needed.
      return ((int)SendMessage(LV.Handle, LVM_ISITEMVISIBLE, (IntPtr)Index, IntPtr.Zero) == 1);
    }
}
