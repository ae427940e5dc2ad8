using System;
using System.Windows.Forms;
using System.Collections;

/// <summary>
/// Compares ListView rows by the text of one subitem, ignoring case; SortOrder.None makes all rows
/// equal.
/// </summary>
public class ListViewItemComparer : IComparer {

	private int _ColumnToSort;
	private SortOrder _OrderOfSort;
	private CaseInsensitiveComparer _ObjectCompare;

	public ListViewItemComparer () {
		_ColumnToSort = 0;
		_OrderOfSort = SortOrder.None;
		_ObjectCompare = new CaseInsensitiveComparer();
	}
	public int Compare(Object x, Object y) {
		int compareResult;
		ListViewItem listviewX, listviewY;

		// Cast the objects to be compared to ListViewItem objects
		listviewX = (ListViewItem) x;
		listviewY = (ListViewItem) y;
		// Compare the two items
		compareResult = _ObjectCompare.Compare(listviewX.SubItems[_ColumnToSort].Text, listviewY.SubItems[_ColumnToSort].Text);
		// Calculate correct return value based on object comparison
		if (_OrderOfSort == SortOrder.Ascending) {
			// Ascending sort is selected, return normal result of compare operation
			return compareResult;
		} else if (_OrderOfSort == SortOrder.Descending) {
			// Descending sort is selected, return negative result of compare operation
			return 0 - compareResult;
		} else {
			// Return '0' to indicate they are equal
			return 0;
		}
	}

	public int SortColumn
	{
		get{
			return _ColumnToSort;
		}
		set{
			_ColumnToSort = value;
		}
	}

	public SortOrder SortDirection
	{
		set{
			_OrderOfSort = value;
		}
		get{
			return _OrderOfSort;
		}
	}
}
