/*
 * Hosts HostedPanel children and shows one of them at a time. Setting SelectedPanel raises
 * SelectedPanelChanging, shows the chosen panel, hides the other HostedPanels, then raises
 * SelectedPanelChanged. SelectedIndex, SelectPanel and removal of the selected panel all route
 * through that setter. Each added HostedPanel is pinned to (0,0) at the host's client size by its
 * Move, SizeChanged and ParentChanged handlers and by OnResize. Only a TabbedPanelsHost may also
 * hold other kinds of controls.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Dranefen.GUI.Design;
using Dranefen.GUI.Editors;

namespace Dranefen.GUI
{
	#region PanelsHost
	/// <summary>
	/// A class used for hosting HostedPanels.
	/// </summary>
	[Designer(typeof(PanelsHostDesigner))]
	public class PanelsHost : System.Windows.Forms.Panel
	{
		#region Events and Fields
		public delegate void SelectedPanelChangedHandler(object sender, HostedPanelEventArgs e);
		public sealed class HostedPanelEventArgs : EventArgs
		{
			/// <summary>
			/// Public field carrying the panel that is being or has just been selected.
			/// </summary>
			public HostedPanel SelectedPanel;
			public HostedPanelEventArgs(HostedPanel selectedPanel)
			{
				SelectedPanel = selectedPanel;
			}
		}
		/// <summary>
		/// The selected panel.
		/// </summary>
		private HostedPanel selectedPanel;

		public event SelectedPanelChangedHandler			SelectedPanelChanged;
		public event SelectedPanelChangedHandler			SelectedPanelChanging;
		#endregion
		#region Properties
		[Browsable(false)]
		public Control.ControlCollection					HostedPanels{
			get{ return Controls;}
		}

		[Editor(typeof(HostedPanelsEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public virtual HostedPanel SelectedPanel{
			get{return selectedPanel;}
			set{
				// A null value is ignored, so the selection cannot be cleared through this setter.
				if(value == null)
					return;
				if(value.Parent != this)
					throw new Exception("HostPanel can only select a child panel.");
				// selectedPanel is assigned before SelectedPanelChanging fires, so Changing
				// handlers already see the new panel, and they have no way to cancel.
				if(value != SelectedPanel){	
					selectedPanel = value;
					OnSelectedPanelChanging(this, new HostedPanelEventArgs(selectedPanel));
					selectedPanel.Visible = true;
					// Only HostedPanel children are hidden; other controls a TabbedPanelsHost may
					// hold keep their visibility.
					foreach(Control c in Controls)
						if(c is HostedPanel)
						{
							HostedPanel p = c as HostedPanel;
							if(p != selectedPanel)
								p.Visible = false;
						}
					OnSelectedPanelChanged(this, new HostedPanelEventArgs(selectedPanel));
				}
			}
		}
		public virtual int SelectedIndex{
			get{
				if(SelectedPanel != null)
					return SelectedPanel.Index;
				// -1 means no panel is selected.
				return -1;
			}
			set{
				// Out-of-range indexes are ignored silently; a non-HostedPanel at the index
				// becomes null through the as cast and is ignored by the setter.
				if(value < 0)
					return;
				if(value >= Controls.Count)
					return;
				SelectedPanel =  Controls[value] as HostedPanel;
			}
		}

		#endregion
		#region Protected Methods
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Non-HostedPanel children pass only in a TabbedPanelsHost, and they return here
			// without handlers or the base call.
			if(!(this is TabbedPanelsHost) && !(e.Control is HostedPanel))
				throw new Exception("HostedPanelsHost may only accept controls derived from HostedPanel");
			if(!(e.Control is HostedPanel))
				return;
			e.Control.Move += new EventHandler(Control_Move);
			e.Control.SizeChanged += new EventHandler(Control_SizeChanged);
			e.Control.ParentChanged += new EventHandler(Control_ParentChanged);
			// Calling the handlers once snaps a new panel to the origin and the client size
			// straight away.
			Control_SizeChanged(e.Control, EventArgs.Empty);
			Control_Move(e.Control, EventArgs.Empty);
			base.OnControlAdded (e);
		}


		protected override void OnControlRemoved(ControlEventArgs e)
		{
			// When the selected panel is removed, selection moves to the first HostedPanel left in
			// the collection.
			if(SelectedPanel == e.Control)
				foreach(Control c in Controls)
					if(c is HostedPanel)
				{
					SelectedPanel = (HostedPanel)c;
					break;
				}
			base.OnControlRemoved (e);
		}

		protected void Control_ParentChanged(object sender, EventArgs e)
		{
			Control control = (Control)sender;
			// A panel moved to another parent is pulled back here; removal to a null parent is
			// allowed.
			if(control.Parent != null && control.Parent != this)
				control.Parent = this;
		}
		protected virtual void Control_SizeChanged(object sender, EventArgs e)
		{
			Control c = (Control)sender;
			// Any size change is overwritten with the client size; the nested SizeChanged then
			// sets the same size, so it stops.
			c.Size = ClientRectangle.Size;
		}
		protected virtual void Control_Move(object sender, EventArgs e)
		{
			Control c = (Control)sender;
			// Any move is undone in the same way, pinning the panel to the host's top-left corner.
			c.Location = new Point(0,0);
		}
		#endregion
		#region Public Methods
		public void SelectPanel(string name)
		{	
			// Children that are not HostedPanels are skipped.
			foreach(Control panel in Controls)
				if(panel is HostedPanel && panel.Name == name)
			{
				SelectedPanel = (HostedPanel)panel;
				return;
			}
		}
		#endregion
		#region Virtual Methods
		public virtual void OnSelectedPanelChanged(object sender, HostedPanelEventArgs e)
		{
			if(SelectedPanelChanged != null)
				SelectedPanelChanged(sender, e);
		}
		public virtual void OnSelectedPanelChanging(object sender, HostedPanelEventArgs e)
		{
			if(SelectedPanelChanging != null)
				SelectedPanelChanging(sender, e);
		}
		#endregion
		#region Header Gen Code
		protected override void OnResize(EventArgs e)
		{
			// Keeps every hosted panel at the new client size.
			foreach(Control c in Controls)
				if(c is HostedPanel)
			{
				c.Size = ClientRectangle.Size;
			}
			base.OnResize (e);
		}
		#endregion

	}
}//Namespace
#endregion //PanelsHost
