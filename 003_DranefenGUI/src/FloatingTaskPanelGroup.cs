using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// Stacks its task panels from the top, each keeping its own width and left position, with
	/// Spacing pixels between them. The stack is arranged again whenever a panel is added, removed,
	/// shown, hidden or resized (opened or closed).
	/// </summary>
	[ToolboxItem(true)]
	public class FloatingTaskPanelGroup : System.Windows.Forms.Panel
	{
		private int spacing = 4;
		private bool arranging;

		[DefaultValue(4)]
		public int Spacing
		{
			get { return spacing; }
			set
			{
				spacing = value;
				ArrangePanels();
			}
		}

		/// <summary>
		/// Places the visible task panels one below the other in the order they were added.
		/// </summary>
		public void ArrangePanels()
		{
			if (arranging)
				return;
			arranging = true;
			try
			{
				int y = Padding.Top;
				foreach (Control control in Controls)
				{
					TaskPanel panel = control as TaskPanel;
					if (panel == null || !panel.Visible)
						continue;
					panel.Top = y;
					y += panel.Height + spacing;
				}
			}
			finally
			{
				arranging = false;
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			e.Control.SizeChanged += new EventHandler(PanelSizeChanged);
			ArrangePanels();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			e.Control.SizeChanged -= new EventHandler(PanelSizeChanged);
			ArrangePanels();
		}

		private void PanelSizeChanged(object sender, EventArgs e)
		{
			ArrangePanels();
		}
	}
}
