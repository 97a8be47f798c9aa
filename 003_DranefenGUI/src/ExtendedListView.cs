/*
 * Hosts ordinary controls on top of list view sub-items and keeps them positioned, shown and in
 * step with the sub-item text. Each bound control is stored twice under its sub-item: once wrapped
 * with its visibility and dock settings, and once mapped to its owning row. Paint, scroll, wheel
 * and column-width changes all lead into ReorderControls, which recomputes the bounds of every
 * bound control. Clicks or hover choose the active control to show and focus. Value changes in a
 * control write back into the sub-item text and raise ItemValueChanged only when the text actually
 * differs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.General;

namespace Dranefen.GUI
{
	[DefaultEvent("ItemValueChanged")]
	public sealed class ExtendedListView : ListView
	{
		public delegate void ItemValueChangedHandler(object sender, ListItemValueChangedEventArgs e);
		public event ItemValueChangedHandler ItemValueChanged;

		/// <summary>
		/// Keys are sub-items and values are EmbeddedControl wrappers. Add throws for a sub-item
		/// that already has a control, so each sub-item holds at most one.
		/// </summary>
		private Hashtable boundedControls = new Hashtable();
		/// <summary>
		/// Maps the same sub-item keys to their owning ListViewItem, which fills the
		/// ItemValueChanged arguments. Every add and remove keeps it in step with boundedControls.
		/// </summary>
		private Hashtable boundedItemControls = new Hashtable();
		/// <summary>
		/// The control currently shown and focused by mouse input; null once the pointer or a click
		/// lands outside every bound sub-item.
		/// </summary>
		private EmbeddedControl activeEmbeddedControl;
		/// <summary>
		/// Pixel inset applied to bound controls, recomputed on every ReorderControls pass.
		/// </summary>
		private int left;
		/// <summary>
		/// Row height in pixels, applied through the small image list rather than through a list
		/// view property.
		/// </summary>
		private int rowHeight = 21;
		/// <summary>
		/// Re-entrancy guard: moving and showing controls during a pass can raise further paint
		/// messages that would otherwise call ReorderControls again.
		/// </summary>
		private bool reorderingControls = false;
		private System.ComponentModel.IContainer components;

		public ExtendedListView()
		{
			InitializeComponent();

			InitImageList();

			// Paints through an off-screen buffer, which reduces flicker while controls are moved
			// on every paint and scroll.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		private void OnItemValueChanged(object sender, ListItemValueChangedEventArgs e)					
		{
			if (ItemValueChanged != null)
			{
				ItemValueChanged(sender, e);
			}
		}

		protected override void WndProc(ref Message m)
		{

			
			base.WndProc(ref m);
			
			// These are the paint, vertical scroll, horizontal scroll and mouse-wheel messages.
			// Base handling runs first, so item bounds already reflect the scroll when the
			// controls are placed.
			if (m.Msg == 0x00F ||   
				m.Msg == 0x115 ||
				m.Msg == 0x114 ||
				m.Msg == 0x20A)    
			{
				ReorderControls();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// With HoverSelection on, just moving over a bound sub-item activates its control, as
			// a left click does.
			if (HoverSelection)
			{
				ProcessControlMouseEvents(e.Location);
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			
			if (e.Button == MouseButtons.Left)
			{
				ProcessControlMouseEvents(e.Location);
			}
			base.OnMouseDown(e);
		}

		protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
		{
			// Runs on each drag step as well as after it, so the controls follow the column edge
			// while it is being resized.
			this.ReorderControls();			
			base.OnColumnWidthChanging(e);
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			this.ReorderControls();
			base.OnColumnWidthChanged(e);
		}

		public void ClearBoundedControls()
		{
			// Disposes every embedded control, then empties the child control collection and both
			// tables; afterwards no sub-item has a bound control.
			Control ctl = null;
			System.Collections.IDictionaryEnumerator ex = boundedControls.GetEnumerator();
			ex.Reset();
			while (ex.MoveNext())
			{
				object m = ex.Value;
				if (m != null)
				{
					if (m is EmbeddedControl)
					{
						ctl = ((EmbeddedControl)m).Instance;

						ctl.Dispose();
						ctl = null;
					}
				}
			}
			// Removes all child controls, including any that were added without
			// AttachControlToItem.
			this.Controls.Clear();
			boundedControls.Clear();
			boundedItemControls.Clear();
		}

		public void AttachControlToItem(int itemIndex, int subItemIndex, Control control, bool alwaysVisible, DockStyle dockStyle)
		{
			
			// Index-based overload; Items[itemIndex] throws for an index outside the item list.
			this.AttachControlToItem(this.Items[itemIndex], subItemIndex, control, alwaysVisible, dockStyle);
		}

		public void AttachControlToItem(ListViewItem item, int subItemIndex, Control control, bool alwaysVisible, DockStyle dockStyle)
		{
			ListViewItem.ListViewSubItem subItem = item.SubItems[subItemIndex];
			
			// Throws ArgumentException if this sub-item already has a bound control; at that point
			// nothing has been changed yet.
			boundedControls.Add(subItem, new EmbeddedControl(control, alwaysVisible, dockStyle));
			boundedItemControls.Add(subItem, item);
			
			
			// Seeds the sub-item with the control's current text, so the list shows a value before
			// the first change.
			subItem.
				Text = control.Text;
			
			
			// Controls that are not always visible stay hidden until a click or hover makes them
			// active.
			control.
				Visible = alwaysVisible;
			attach_events(control);
			
			
			// Positions the control before adding it, so it appears at its cell rather than at its
			// default location.
			ReorderControl(item, subItemIndex);
			
			this
				.Controls.
					Add(control);
		}

		public void DetachControlFromItem(Control control)
		{
			// A linear search for the wrapper holding this control. The break right after the
			// removals is required, because the Hashtable enumerator cannot continue once its
			// table changes. The control leaves Controls but is not disposed.
			IDictionaryEnumerator e = boundedControls.GetEnumerator();
			e.Reset();
			while (e.MoveNext())
			{
				object obj = e.Value;
				if (obj is EmbeddedControl)
				{
					if (((EmbeddedControl)obj).Instance == control)
					{
						this
							.Controls.
								Remove(control);
						boundedItemControls.Remove(e.Key);
						boundedControls.Remove(e.Key);
						break;
					}
				}
			}
		}

		private void value_update_notification(object sender, EventArgs e)
		{
			update_item_value(sender as Control, (sender as Control).
				Text);
		}

		public void ReorderControls()
		{
			if (!reorderingControls)
			{
				

				reorderingControls = true;
				
				this.
					SuspendLayout();
				// The inset is 1 pixel only when grid lines are on and no groups are shown;
				// otherwise it is 0.
				left = !this.GridLines || (this.ShowGroups && this.Groups.Count > 0) ? 0 : 1;
					

				


				if (this.Items != null)
				{
					foreach (ListViewItem item in this.Items)
					{
						if (item != null)
						{
							if (item.
								SubItems != null)
							{
								// Every sub-item is visited, and ReorderControl skips those with
								// no bound control.
								for (int index = 0; index < item.SubItems.Count; index++)
								{
									ReorderControl(item, index);
								}
							}
						}
					}
				}
				
				// Applies the deferred layout once, after all controls have moved.
				this.
					ResumeLayout(true);
				

				reorderingControls = false;
			}
		}

		private void attach_events(Control control)
		{
			control
				.TextChanged += new EventHandler(value_update_notification);

			// A ComboBox also reaches update_item_value through TextChanged. The text comparison
			// there keeps ItemValueChanged from firing twice for the same value.
			if (control is ComboBox)
			{
				((ComboBox)control)
					.SelectedValueChanged += ((sender, e) =>
					{
						update_item_value(sender as Control, (sender as ComboBox).
							Text);
					});
			}

			// TrackBar and CheckBox values become sub-item text through ToString, for example 42
			// or True.
			if (control is TrackBar)
			{
				((TrackBar)control)
					.ValueChanged += ((sender, e) =>
					{
						update_item_value(sender as Control, (sender as TrackBar).
							Value.
								ToString());
					});
			}
			if (control is CheckBox)
			{
				((CheckBox)control)
					.CheckedChanged += ((sender, e) =>
					{
						update_item_value(sender as Control, (sender as CheckBox).
							Checked.
								ToString());
					});
			}

		}

		private void update_item_value(Control control, string value)
		{	
			// Changes from a control that is not bound here, such as one that was already
			// detached, are ignored.
			ListViewItem.ListViewSubItem itemSubItem = control_to_item(control);
			if (itemSubItem == null)
			{
				return;
			}
			bool modified = false;

			if (itemSubItem.Text != value)
			{
				modified = true;
				itemSubItem.Text = value;
			}

			
			// The event carries the owning row from boundedItemControls, and its sender is the
			// list view rather than the control.
			if (modified) OnItemValueChanged(this, new ListItemValueChangedEventArgs((ListViewItem)boundedItemControls[itemSubItem]));
		}

		private void ProcessControlMouseEvents(Point p)
		{
			ListViewItem.ListViewSubItem subItem;
			ListViewHitTestInfo hitTest = this.HitTest(p);
			if (hitTest != null)
			{
				subItem = hitTest.SubItem;
			}
			else
			{
				subItem = null;
			}
			UpdateControlFocus(subItem);
		}

		private void UpdateControlFocus(ListViewItem.ListViewSubItem subItem)
		{
			// Moving to a different bound sub-item hides the previous control unless it is always
			// visible, then shows and focuses the new one. Hitting the already active control does
			// nothing.
			if (subItem != null && boundedControls[subItem] != null)
			{
				object o = boundedControls[subItem];

				if (o != null)
				{
					EmbeddedControl ec = (EmbeddedControl)o;
					if (ec != activeEmbeddedControl)
					{
						if (
							activeEmbeddedControl != null && 
							!activeEmbeddedControl.AlwaysVisible)
							activeEmbeddedControl.
								Instance.
									Visible = false;
						ec.
							Instance.
								Visible = true;
						ec.
							Instance.
								Focus();
						activeEmbeddedControl = ec;
					};
				};
			}
			else
			{
				// Outside any bound sub-item, the active control is hidden unless it is always
				// visible, and it is then forgotten.
				if (activeEmbeddedControl != null)
					if (
						!activeEmbeddedControl.AlwaysVisible)
						activeEmbeddedControl.
							Instance.
								Visible = false;
				activeEmbeddedControl = null;
			}
		}

		private void InitImageList()
		{
			// The image height is rowHeight minus 1 when grid lines are off. For example,
			// rowHeight 21 gives a 1 x 20 image, or 1 x 21 with grid lines on.
			int left = this.GridLines ? 0 : 1;

			
			// Rows grow to fit the small image height, so a 1-pixel-wide image list sets the row
			// height.
			ImageList imageList = new ImageList();
			imageList.ImageSize = new Size(1, rowHeight - left);
			this
				.SmallImageList = imageList;
		}

		private void ReorderControl(ListViewItem item, int subItemIndex)
		{
			ListViewItem.ListViewSubItem subItem = item.SubItems[subItemIndex];
			if (subItem != null)
			{
				object o = boundedControls[subItem];
				if (o != null)
				{
					if (o is EmbeddedControl)
					{
						EmbeddedControl ci = (EmbeddedControl)o;
						ci.
							Instance.
								SuspendLayout();
						Rectangle rec = item.GetBounds(ItemBoundsPortion.Entire);
						int top = rec.Y;
						int left = rec.Left;
						// Sums the widths of the columns displayed before the target, using
						// DisplayIndex so that reordered columns are handled. For example, widths
						// 100 and 80 ahead of it with rec.Left 0 give x = 180.
						for (int i = 0; i < this.Columns.Count; i++)
						{
							if (this.Columns[i].DisplayIndex < this.Columns[subItemIndex].DisplayIndex)
							{
								left += this.Columns[i].Width;
							}
						}
						
						switch (ci.
							Dock)
						{
							// Keeps the control's own height and spans the column width minus the
							// inset, aligned to the row top.
							case DockStyle.Top:
								{
									ci.
										Instance.Bounds = new Rectangle(left + this.left, top, this.Columns[subItemIndex].Width - this.left, ci.Instance.Bounds.Height);
								}
								break;

							// Keeps the control's own height and aligns its bottom edge with the
							// row bottom.
							case DockStyle.Bottom:
								{
									ci.
										Instance.Bounds = new Rectangle(left + this.left, ((top + rec.Height) - ci.Instance.Bounds.Height), this.Columns[subItemIndex].Width - this.left, ci.Instance.Bounds.Height);
								}
								break;

							// Keeps the control's own width, placed at the column start with the
							// row height minus the inset.
							case DockStyle.Left:
								{
									ci.
										Instance.Bounds = new Rectangle(left + this.left, top, ci.Instance.Bounds.Width, item.Bounds.Height - this.left);
								}
								break;

							// Places the control's right edge on the column's right edge, without
							// the inset.
							case DockStyle.Right:
								{
									ci.
										Instance.Bounds = new Rectangle((left + this.Columns[subItemIndex].Width) - ci.Instance.Width, top, ci.Instance.Bounds.Width, item.Bounds.Height - this.left);
								}
								break;

							default:
								{
									// The vertical offset centres the control using its previous
									// height, and then the height becomes the row height minus the
									// inset. For example, row top 40, row height 21 and old height
									// 15 give y = 43.
									ci.
										Instance.Bounds = new Rectangle(left + this.left, top + ((rec.Height - ci.
											Instance.Bounds.Height) / 2), this.Columns[subItemIndex].Width - this.left, item.Bounds.Height - this.left);
									
									break;
								}
						}

						// A control whose top lies less than one font height below the client top
						// is hidden, even if it would otherwise show.
						bool showControl = ci.
							Instance.
								Location.Y >= this.Font.Height;
						if (ci.AlwaysVisible || ci == activeEmbeddedControl)
						{
							ci.
								Instance.Visible = showControl;
						}
						else
						{
							// Controls that are neither always visible nor active are hidden on
							// every pass.
							ci.
								Instance.Visible = false;
						}
						ci.
							Instance.
								ResumeLayout(true);
					}
				}
			}
		}

		private EmbeddedControl get_embedded_control(Control control)
		{
			// A linear search by control instance that returns null when the control is not bound.
			// Every value is cast to EmbeddedControl, so the table must hold only wrappers.
			if (boundedControls == null)
			{
				return null;
			}
			IDictionaryEnumerator e = boundedControls.GetEnumerator();
			e.
				Reset();
			while (e.
				MoveNext())
			{
				EmbeddedControl ec = (EmbeddedControl)e.
					Value;
				if (ec.Instance == control)
				{
					return ec;
				}
			}
			return null;
		}

		private ListViewItem.ListViewSubItem control_to_item(Control control)
		{
			// The same search as get_embedded_control, but it returns the sub-item key.
			if (boundedControls == null)
			{
				return null;
			}
			IDictionaryEnumerator e = boundedControls.GetEnumerator();
			e.
				Reset();
			while (e.
				MoveNext())
			{
				EmbeddedControl ec = (EmbeddedControl)e.
					Value;
				if (ec.Instance == control)
				{
					return (ListViewItem.ListViewSubItem)e.
						Key;
				}
			}
			return null;
		}

		public int RowHeight
		{
			get { return rowHeight; }
			set
			{
				// Clamped to 2..256, so 1 becomes 2 and 300 becomes 256. The image list is then
				// rebuilt and the controls are moved to the new rows.
				rowHeight = value < 2 ? 2 : value > 256 ? 256 : value;
				InitImageList();
				ReorderControls();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

#region Component Designer generated code
		
		
		
		
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
#endregion
	}
}
