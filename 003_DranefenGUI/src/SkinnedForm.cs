using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// A window with its own skinned frame: a title bar with the window's text and its close,
	/// maximize and minimize buttons, and a thin border, both in the skin's base colour. The
	/// window's content goes into ContainerPanel, the area inside the frame. The title bar moves the
	/// window; when CanSize is on, the bottom right corner resizes it.
	/// </summary>
	public class SkinnedForm : Form
	{
		/// <summary>
		/// Height of the title bar.
		/// </summary>
		private const int CaptionHeight = 27;

		/// <summary>
		/// Width of the border on the left, right and bottom sides.
		/// </summary>
		private const int BorderWidth = 5;

		private const int CaptionButtonSize = 17;
		private const int GripSize = 12;

		private enum CaptionButton
		{
			None,
			Close,
			Maximize,
			Minimize
		}

		private readonly System.Windows.Forms.Panel containerPanel;
		private readonly SkinDesignData skinDesign;
		private bool canClose = true;
		private bool canSize = true;
		private CaptionButton hoverButton;
		private CaptionButton pressedButton;
		private bool moving;
		private bool sizing;
		private Point dragStart;
		private Rectangle boundsAtDragStart;

		public SkinnedForm()
		{
			skinDesign = new SkinDesignData(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			FormBorderStyle = FormBorderStyle.None;

			containerPanel = new System.Windows.Forms.Panel();
			containerPanel.Name = "ContainerPanel";
			containerPanel.Bounds = GetContainerPanelRectangle();
			Controls.Add(containerPanel);
		}

		#region Properties

		/// <summary>
		/// The area inside the frame that holds the window's content.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public System.Windows.Forms.Panel ContainerPanel
		{
			get { return containerPanel; }
		}

		/// <summary>
		/// Whether the title bar shows the close button.
		/// </summary>
		[DefaultValue(true)]
		public bool CanClose
		{
			get { return canClose; }
			set
			{
				canClose = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Whether the user can resize and maximize the window.
		/// </summary>
		[DefaultValue(true)]
		public bool CanSize
		{
			get { return canSize; }
			set
			{
				canSize = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The skins and base colours the window's skinned controls inherit.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SkinDesignData SkinDesign
		{
			get { return skinDesign; }
		}

		/// <summary>
		/// The font of the title bar's text.
		/// </summary>
		public Font CaptionFont
		{
			get { return captionFont; }
			set
			{
				captionFont = value ?? SystemFonts.CaptionFont;
				Invalidate();
			}
		}

		private Font captionFont = SystemFonts.CaptionFont;

		/// <summary>
		/// The bounds of ContainerPanel in the window's client area.
		/// </summary>
		public Rectangle GetContainerPanelRectangle()
		{
			Size client = ClientSize;
			return new Rectangle(BorderWidth, CaptionHeight,
				Math.Max(0, client.Width - 2 * BorderWidth), Math.Max(0, client.Height - CaptionHeight - BorderWidth));
		}

		private Color FrameColor
		{
			get { return skinDesign.BasicBaseColor != Color.Empty ? skinDesign.BasicBaseColor : Color.FromArgb(58, 71, 36); }
		}

		#endregion

		#region Layout and painting

		protected override void OnResize(EventArgs e)
		{
			if (containerPanel != null)
				containerPanel.Bounds = GetContainerPanelRectangle();
			base.OnResize(e);
			Invalidate();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Color frame = FrameColor;
			Rectangle client = ClientRectangle;
			using (LinearGradientBrush caption = new LinearGradientBrush(new Rectangle(0, 0, Math.Max(1, client.Width), CaptionHeight),
				ControlPaint.Light(frame), frame, LinearGradientMode.Vertical))
				e.Graphics.FillRectangle(caption, 0, 0, client.Width, CaptionHeight);
			using (SolidBrush border = new SolidBrush(frame))
			{
				e.Graphics.FillRectangle(border, 0, CaptionHeight, BorderWidth, client.Height - CaptionHeight);
				e.Graphics.FillRectangle(border, client.Width - BorderWidth, CaptionHeight, BorderWidth, client.Height - CaptionHeight);
				e.Graphics.FillRectangle(border, 0, client.Height - BorderWidth, client.Width, BorderWidth);
			}

			Rectangle textArea = new Rectangle(BorderWidth + 2, 0, Math.Max(0, ButtonBounds(CaptionButton.Minimize).Left - BorderWidth - 4), CaptionHeight);
			TextRenderer.DrawText(e.Graphics, Text, CaptionFont, textArea, Color.White,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);

			DrawCaptionButton(e.Graphics, CaptionButton.Close);
			DrawCaptionButton(e.Graphics, CaptionButton.Maximize);
			DrawCaptionButton(e.Graphics, CaptionButton.Minimize);

			if (CanSize && WindowState == FormWindowState.Normal)
				ControlPaint.DrawSizeGrip(e.Graphics, frame, new Rectangle(client.Width - GripSize, client.Height - GripSize, GripSize, GripSize));

			base.OnPaint(e);
		}

		private bool IsButtonShown(CaptionButton button)
		{
			switch (button)
			{
				case CaptionButton.Close:
					return CanClose;
				case CaptionButton.Maximize:
					return CanSize && MaximizeBox;
				case CaptionButton.Minimize:
					return MinimizeBox && CanSize;
			}
			return false;
		}

		/// <summary>
		/// Buttons sit right to left: close, maximize, minimize; a hidden button leaves no gap.
		/// </summary>
		private Rectangle ButtonBounds(CaptionButton button)
		{
			int right = ClientSize.Width - BorderWidth;
			foreach (CaptionButton b in new CaptionButton[] { CaptionButton.Close, CaptionButton.Maximize, CaptionButton.Minimize })
			{
				if (!IsButtonShown(b))
				{
					if (b == button)
						return new Rectangle(right, (CaptionHeight - CaptionButtonSize) / 2, 0, CaptionButtonSize);
					continue;
				}
				right -= CaptionButtonSize + 2;
				if (b == button)
					return new Rectangle(right, (CaptionHeight - CaptionButtonSize) / 2, CaptionButtonSize, CaptionButtonSize);
			}
			return Rectangle.Empty;
		}

		private void DrawCaptionButton(Graphics g, CaptionButton button)
		{
			if (!IsButtonShown(button))
				return;
			Rectangle r = ButtonBounds(button);
			Color back = pressedButton == button ? ControlPaint.Dark(FrameColor) :
				hoverButton == button ? ControlPaint.LightLight(FrameColor) : ControlPaint.Light(FrameColor);
			using (SolidBrush brush = new SolidBrush(back))
				g.FillRectangle(brush, r);
			using (Pen pen = new Pen(Color.White, 2))
			{
				Rectangle glyph = Rectangle.Inflate(r, -5, -5);
				switch (button)
				{
					case CaptionButton.Close:
						g.DrawLine(pen, glyph.Left, glyph.Top, glyph.Right, glyph.Bottom);
						g.DrawLine(pen, glyph.Left, glyph.Bottom, glyph.Right, glyph.Top);
						break;
					case CaptionButton.Maximize:
						g.DrawRectangle(pen, glyph);
						break;
					case CaptionButton.Minimize:
						g.DrawLine(pen, glyph.Left, glyph.Bottom, glyph.Right, glyph.Bottom);
						break;
				}
			}
		}

		#endregion

		#region Mouse

		private CaptionButton ButtonAt(Point point)
		{
			foreach (CaptionButton b in new CaptionButton[] { CaptionButton.Close, CaptionButton.Maximize, CaptionButton.Minimize })
			{
				if (IsButtonShown(b) && ButtonBounds(b).Contains(point))
					return b;
			}
			return CaptionButton.None;
		}

		private bool IsOnGrip(Point point)
		{
			return CanSize && WindowState == FormWindowState.Normal &&
				point.X >= ClientSize.Width - GripSize && point.Y >= ClientSize.Height - GripSize;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				pressedButton = ButtonAt(e.Location);
				if (pressedButton == CaptionButton.None)
				{
					dragStart = PointToScreen(e.Location);
					boundsAtDragStart = Bounds;
					if (IsOnGrip(e.Location))
						sizing = true;
					else if (e.Y < CaptionHeight && WindowState == FormWindowState.Normal)
						moving = true;
				}
				Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (moving || sizing)
			{
				Point screen = PointToScreen(e.Location);
				Size delta = new Size(screen.X - dragStart.X, screen.Y - dragStart.Y);
				if (moving)
					Location = boundsAtDragStart.Location + delta;
				else
					Size = new Size(Math.Max(MinimumSize.Width, boundsAtDragStart.Width + delta.Width),
						Math.Max(MinimumSize.Height, boundsAtDragStart.Height + delta.Height));
			}
			else
			{
				CaptionButton hover = ButtonAt(e.Location);
				if (hover != hoverButton)
				{
					hoverButton = hover;
					Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
				}
				Cursor = IsOnGrip(e.Location) ? Cursors.SizeNWSE : Cursors.Default;
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			moving = false;
			sizing = false;
			CaptionButton released = ButtonAt(e.Location);
			CaptionButton pressed = pressedButton;
			pressedButton = CaptionButton.None;
			Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
			if (pressed != CaptionButton.None && pressed == released)
			{
				switch (pressed)
				{
					case CaptionButton.Close:
						Close();
						break;
					case CaptionButton.Maximize:
						WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
						break;
					case CaptionButton.Minimize:
						WindowState = FormWindowState.Minimized;
						break;
				}
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			if (e.Y < CaptionHeight && ButtonAt(e.Location) == CaptionButton.None && IsButtonShown(CaptionButton.Maximize))
				WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
			base.OnMouseDoubleClick(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (hoverButton != CaptionButton.None)
			{
				hoverButton = CaptionButton.None;
				Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
			}
			base.OnMouseLeave(e);
		}

		#endregion

		/// <summary>
		/// Lets every skinned control of the window take up the window's skin design again.
		/// </summary>
		internal void UpdateSkinnedControls()
		{
			UpdateSkinnedControls(Controls);
			Invalidate();
		}

		private static void UpdateSkinnedControls(Control.ControlCollection controls)
		{
			foreach (Control control in controls)
			{
				BaseControl skinned = control as BaseControl;
				if (skinned != null)
					skinned.OnSkinDesignChanged();
				UpdateSkinnedControls(control.Controls);
			}
		}

		/// <summary>
		/// The skin paths and base colours that the controls of a skinned window inherit (SkinType
		/// and BaseColorType Inherit). An empty path or colour leaves the control's own default.
		/// </summary>
		public sealed class SkinDesignData
		{
			private readonly SkinnedForm form;

			public readonly ElementDesign Button = new ElementDesign();
			public readonly ElementDesign CheckBox = new ElementDesign();
			public readonly ElementDesign Panel = new ElementDesign();
			public readonly ElementDesign PictureBox = new ElementDesign();
			public readonly ElementDesign ProgressBar = new ElementDesign();
			public readonly ElementDesign RadioButton = new ElementDesign();
			public readonly ElementDesign TabButton = new ElementDesign();
			public readonly ElementDesign TaskPanel = new ElementDesign();
			public readonly ElementDesign Header = new ElementDesign();
			public readonly ElementDesign Menu = new ElementDesign();

			/// <summary>
			/// The colour of the window's frame and of plain backgrounds.
			/// </summary>
			public Color BasicBaseColor = Color.Empty;

			internal SkinDesignData(SkinnedForm form)
			{
				this.form = form;
			}

			/// <summary>
			/// Makes the colour the base colour of the window and of every kind of control on it.
			/// </summary>
			public void ApplyColorToAll(Color color)
			{
				BasicBaseColor = color;
				foreach (ElementDesign element in new ElementDesign[] { Button, CheckBox, Panel, PictureBox, ProgressBar, RadioButton, TabButton, TaskPanel, Header, Menu })
					element.BaseColor = color;
				form.UpdateSkinnedControls();
			}
		}

		/// <summary>
		/// The skin path and base colour of one kind of control.
		/// </summary>
		public sealed class ElementDesign
		{
			public string Path = string.Empty;
			public Color BaseColor = Color.Empty;
		}
	}
}
