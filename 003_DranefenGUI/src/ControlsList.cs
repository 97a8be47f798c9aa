using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// A scrolling list of controls: the controls are stacked from the top in the order they were
	/// added, each as wide as the list, with VerticalSpacing pixels between them.
	/// </summary>
	public class ControlsList : System.Windows.Forms.Panel
	{
		private int verticalSpacing = 2;
		private bool mouseWheelOn;

		[DefaultValue(2)]
		public int VerticalSpacing
		{
			get { return this.verticalSpacing; }
			set
			{
				this.verticalSpacing = value;
				this.PerformLayout();
			}
		}

		/// <summary>
		/// When set, turning the mouse wheel over one of the listed controls scrolls the list.
		/// </summary>
		[DefaultValue(false)]
		public bool MouseWheelOn
		{
			get { return this.mouseWheelOn; }
			set { this.mouseWheelOn = value; }
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			e.Control.MouseWheel += this.ChildMouseWheel;
			base.OnControlAdded(e);
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			e.Control.MouseWheel -= this.ChildMouseWheel;
			base.OnControlRemoved(e);
		}

		private void ChildMouseWheel(object sender, MouseEventArgs e)
		{
			if (this.mouseWheelOn)
				this.OnMouseWheel(e);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			int y = this.AutoScrollPosition.Y;
			int width = this.ClientSize.Width;
			// The first control added is at the top.
			for (int i = 0; i < this.Controls.Count; i++)
			{
				Control control = this.Controls[i];
				if (!control.Visible)
					continue;
				control.SetBounds(this.AutoScrollPosition.X, y, width, control.Height);
				y += control.Height + this.verticalSpacing;
			}
			base.OnLayout(levent);
		}
	}
}
