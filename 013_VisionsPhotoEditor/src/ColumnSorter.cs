using System;
using System.Collections;
using System.Windows.Forms;

/// <summary>
/// Sorts the rows of a ListView by the text of one column, ascending or descending.
/// </summary>
internal sealed class ColumnSorter : IComparer
{
	private int column;
	private bool ascending;

	public ColumnSorter(int column, bool ascending)
	{
		this.column = column;
		this.ascending = ascending;
	}

	public int Compare(object x, object y)
	{
		int result = String.Compare(GetText(x as ListViewItem), GetText(y as ListViewItem), StringComparison.CurrentCultureIgnoreCase);
		return ascending ? result : -result;
	}

	private string GetText(ListViewItem item)
	{
		return (item != null && column < item.SubItems.Count) ? item.SubItems[column].Text : string.Empty;
	}
}
