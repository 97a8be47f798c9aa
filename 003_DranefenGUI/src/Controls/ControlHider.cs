using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI.Controls
{
	/// <summary>
	/// A small skinned button that hides and shows another control. Without an image it draws an
	/// arrow pointing the way the control goes: towards HideDirection while it is shown, back
	/// while it is hidden.
	/// </summary>
	[ToolboxItem(true)]
	public class ControlHider : Button
	{
		public enum HideDirectionTypes
		{
			Up,
			Down,
			Left,
			Right
		}

		private const string DefaultSkin = "Skin_Data_ControlHider";
		private Control control;
		private HideDirectionTypes hideDirection = HideDirectionTypes.Up;

		public ControlHider()
		{
			ShowText = false;
		}

		protected override string DefaultSkinPath
		{
			get { return DefaultSkin; }
		}

		/// <summary>
		/// The control that is hidden and shown.
		/// </summary>
		[DefaultValue(null)]
		public Control Control
		{
			get { return control; }
			set
			{
				if (control != null)
					control.VisibleChanged -= new EventHandler(ControlVisibleChanged);
				control = value;
				if (control != null)
					control.VisibleChanged += new EventHandler(ControlVisibleChanged);
				Invalidate();
			}
		}

		[DefaultValue(HideDirectionTypes.Up)]
		public HideDirectionTypes HideDirection
		{
			get { return hideDirection; }
			set
			{
				hideDirection = value;
				Invalidate();
			}
		}

		private void ControlVisibleChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		protected override void OnClick(EventArgs e)
		{
			if (!IsMouseDown && control != null)
				control.Visible = !control.Visible;
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			if (Image != null || control == null)
				return;
			HideDirectionTypes direction = hideDirection;
			if (!control.Visible)
			{
				switch (hideDirection)
				{
					case HideDirectionTypes.Up: direction = HideDirectionTypes.Down; break;
					case HideDirectionTypes.Down: direction = HideDirectionTypes.Up; break;
					case HideDirectionTypes.Left: direction = HideDirectionTypes.Right; break;
					default: direction = HideDirectionTypes.Left; break;
				}
			}
			int size = Math.Max(2, Math.Min(Width, Height) / 2);
			Point c = new Point(Width / 2, Height / 2);
			Point[] arrow;
			switch (direction)
			{
				case HideDirectionTypes.Up:
					arrow = new Point[] { new Point(c.X - size, c.Y + size / 2), new Point(c.X + size, c.Y + size / 2), new Point(c.X, c.Y - size / 2) };
					break;
				case HideDirectionTypes.Down:
					arrow = new Point[] { new Point(c.X - size, c.Y - size / 2), new Point(c.X + size, c.Y - size / 2), new Point(c.X, c.Y + size / 2) };
					break;
				case HideDirectionTypes.Left:
					arrow = new Point[] { new Point(c.X + size / 2, c.Y - size), new Point(c.X + size / 2, c.Y + size), new Point(c.X - size / 2, c.Y) };
					break;
				default:
					arrow = new Point[] { new Point(c.X - size / 2, c.Y - size), new Point(c.X - size / 2, c.Y + size), new Point(c.X + size / 2, c.Y) };
					break;
			}
			using (SolidBrush brush = new SolidBrush(TextColor))
				pevent.Graphics.FillPolygon(brush, arrow);
		}
	}
}
