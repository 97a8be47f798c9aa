using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI.Design;

namespace Dranefen.GUI
{
	/// <summary>
	/// One page of a PanelsHost. In a TabbedPanelsHost its Text, Image, TabFontColor, TabWidth and
	/// TabVisible make up the tab that selects it.
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(HostedPanelDesigner))]
	public class HostedPanel : System.Windows.Forms.Panel
	{
		private Bitmap image;
		private Color tabFontColor = Color.Empty;
		private bool tabVisible = true;
		private int tabWidth = 100;

		/// <summary>
		/// The host the page belongs to.
		/// </summary>
		[Browsable(false)]
		public PanelsHost Host
		{
			get { return Parent as PanelsHost; }
		}

		/// <summary>
		/// The page's position in the host's controls, or -1 outside a host.
		/// </summary>
		[Browsable(false)]
		public int Index
		{
			get { return Host != null ? Host.Controls.IndexOf(this) : -1; }
		}

		/// <summary>
		/// The image shown on the page's tab.
		/// </summary>
		[DefaultValue(null)]
		public Bitmap Image
		{
			get { return image; }
			set
			{
				image = value;
				RepositionTabs();
			}
		}

		/// <summary>
		/// The colour of the tab's text; Color.Empty keeps the tab's own colour.
		/// </summary>
		public Color TabFontColor
		{
			get { return tabFontColor; }
			set
			{
				tabFontColor = value;
				TabbedPanelsHost host = Host as TabbedPanelsHost;
				if (host != null)
					host.ApplyTabForeColor(this);
			}
		}

		[DefaultValue(true)]
		public bool TabVisible
		{
			get { return tabVisible; }
			set
			{
				tabVisible = value;
				RepositionTabs();
			}
		}

		/// <summary>
		/// The width of the tab when the host sizes tabs individually.
		/// </summary>
		[DefaultValue(100)]
		public int TabWidth
		{
			get { return tabWidth; }
			set
			{
				tabWidth = value;
				RepositionTabs();
			}
		}

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				RepositionTabs();
			}
		}

		private void RepositionTabs()
		{
			TabbedPanelsHost host = Host as TabbedPanelsHost;
			if (host != null)
				host.RepositionControls();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
