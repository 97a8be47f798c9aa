/*
 * Carries the ListViewItem whose value changed to event handlers, as a public field.
 */
using System;
using System.Windows.Forms;
namespace Dranefen.GUI {
	public sealed class ListItemValueChangedEventArgs:EventArgs {
		public ListViewItem Item;
		public ListItemValueChangedEventArgs(ListViewItem item) {
			Item = item;
		}
	}
}
