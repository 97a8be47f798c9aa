using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI.Components
{
	/// <summary>
	/// The small borderless window ToolTip shows its text in. It stays on top and does not take
	/// the focus when shown.
	/// </summary>
	internal sealed class ToolTipWindow : Form
	{
		private static readonly Padding TextPadding = new Padding(4, 2, 4, 2);
		private string text = string.Empty;

		public ToolTipWindow()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			Font = SystemFonts.StatusFont;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
		}

		/// <summary>
		/// Sets the text to show and sizes the window to it.
		/// </summary>
		public void SetToolTip(string toolTip)
		{
			text = toolTip ?? string.Empty;
			Size textSize = TextRenderer.MeasureText(text, Font);
			Size = new Size(textSize.Width + TextPadding.Horizontal, textSize.Height + TextPadding.Vertical);
			Invalidate();
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE
				createParams.ExStyle |= 0x00000080 | 0x08000000;
				return createParams;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle bounds = new Rectangle(0, 0, Width - 1, Height - 1);
			e.Graphics.DrawRectangle(SystemPens.InfoText, bounds);
			TextRenderer.DrawText(e.Graphics, text, Font,
				new Rectangle(TextPadding.Left, TextPadding.Top, Width - TextPadding.Horizontal, Height - TextPadding.Vertical),
				ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
		}
	}
}
