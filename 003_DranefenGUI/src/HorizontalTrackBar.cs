using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// A horizontal slider: the control button moves along the track from Minimum (left) to
	/// Maximum (right). Dragging the button, clicking the track (LargeChange steps, repeated while
	/// the mouse is held) and the arrow and page keys change Value. The rulers under or over the
	/// track show lines, values, custom values or images per RulersType.
	/// </summary>
	[ToolboxItem(true)]
	public class HorizontalTrackBar : TrackBarBase
	{
		private const string DefaultSkin = "Skin_Data_HorizontalTrackBar";

		protected override string DefaultSkinPath
		{
			get { return DefaultSkin; }
		}

		/// <summary>
		/// The x range the left edge of the button moves in.
		/// </summary>
		private int TrackLeft
		{
			get { return ControlButtonBounds.Near; }
		}

		private int TrackWidth
		{
			get { return Math.Max(1, Width - ControlButtonBounds.Near - ControlButtonBounds.Far - ControlButton.Width); }
		}

		/// <summary>
		/// The x of the button's left edge for the value.
		/// </summary>
		private int ValueToX(int value)
		{
			return TrackLeft + (int)Math.Round((double)(value - Minimum) * TrackWidth / (Maximum - Minimum));
		}

		/// <summary>
		/// The value whose button position is nearest to the x of the button's left edge.
		/// </summary>
		private int XToValue(int x)
		{
			return Minimum + (int)Math.Round((double)(x - TrackLeft) * (Maximum - Minimum) / TrackWidth);
		}

		protected override void RepositionControlButton()
		{
			if (ControlButton == null)
				return;
			int y;
			switch (ControlButtonPosition)
			{
				case ControlButtonPositions.Near:
					y = 0;
					break;
				case ControlButtonPositions.Far:
					y = Height - ControlButton.Height;
					break;
				default:
					y = (Height - ControlButton.Height) / 2;
					break;
			}
			ControlButton.Location = new Point(ValueToX(Value), y);
		}

		protected override void ControlButton_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_Moving)
			{
				int x = ControlButton.Left + e.X - MouseStartPosition.X;
				Value = XToValue(x);
				OnTrackScrolling(this, EventArgs.Empty);
			}
			base.ControlButton_MouseMove(sender, e);
		}

		protected override void ControlButton_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Down:
					Value -= 1;
					break;
				case Keys.Right:
				case Keys.Up:
					Value += 1;
					break;
				case Keys.PageDown:
					Value -= LargeChange;
					break;
				case Keys.PageUp:
					Value += LargeChange;
					break;
				case Keys.Home:
					Value = Minimum;
					break;
				case Keys.End:
					Value = Maximum;
					break;
			}
			base.ControlButton_KeyDown(sender, e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// A press on the track moves the value one LargeChange towards the mouse.
		/// </summary>
		protected override void DoMouseDown(MouseEventArgs mevent)
		{
			if (mevent == null)
				return;
			if (mevent.X < ControlButton.Left)
				Value = Math.Max(XToValue(mevent.X), Value - LargeChange);
			else if (mevent.X > ControlButton.Right)
				Value = Math.Min(XToValue(mevent.X - ControlButton.Width), Value + LargeChange);
			OnTrackScrolling(this, EventArgs.Empty);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				MouseDownEventArgs = e;
				DoMouseDown(e);
				MouseDownDelayTimer.Start();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			MouseDownDelayTimer.Stop();
			MouseDownTimer.Stop();
			MouseDownEventArgs = null;
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// The held press follows the mouse along the track.
			if (MouseDownEventArgs != null)
				MouseDownEventArgs = e;
			base.OnMouseMove(e);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			DrawTrack(pevent.Graphics);
		}

		/// <summary>
		/// The track: its near and far ends and the centre part stretched between them, through the
		/// middle of the button's path.
		/// </summary>
		private void DrawTrack(Graphics g)
		{
			if (TrackCenterBitmap == null)
				return;
			int y = ControlButton.Top + (ControlButton.Height - TrackCenterBitmap.Height) / 2;
			int left = TrackLeft + ControlButton.Width / 2;
			int right = TrackLeft + TrackWidth + ControlButton.Width / 2;
			if (TrackNearBitmap != null)
			{
				g.DrawImageUnscaled(TrackNearBitmap, left - TrackNearBitmap.Width, y);
			}
			if (TrackFarBitmap != null)
			{
				g.DrawImageUnscaled(TrackFarBitmap, right, y);
			}
			g.DrawImage(TrackCenterBitmap, new Rectangle(left, y, Math.Max(0, right - left), TrackCenterBitmap.Height));
		}

		/// <summary>
		/// Draws the rulers for the whole value range into RulersBitmap.
		/// </summary>
		protected override void CreateRulersBitmap()
		{
			if (ControlButton == null || Width <= 0 || Height <= 0)
				return;
			Bitmap old = RulersBitmap;
			RulersBitmap = null;
			if (old != null)
				old.Dispose();
			if (RulersType == RulerTypes.None || Maximum <= Minimum)
				return;

			Bitmap rulers = new Bitmap(Width, Height);
			using (Graphics g = Graphics.FromImage(rulers))
			using (Pen pen = new Pen(RulersColor, LineRulerThickness))
			using (SolidBrush brush = new SolidBrush(RulersColor))
			using (SolidBrush shadow = new SolidBrush(ShadowColor))
			{
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				// The rulers take the side of the control the button leaves free.
				bool top = ControlButtonPosition == ControlButtonPositions.Far;
				int rulerTop = top ? 0 : ControlButton.Bottom;
				int rulerHeight = top ? ControlButton.Top : Height - ControlButton.Bottom;
				if (rulerHeight <= 0)
				{
					rulerTop = top ? 0 : Height / 2;
					rulerHeight = Height / 2;
				}

				int step = 1;
				int range = Maximum - Minimum;
				if (range > TrackWidth / 3)
					step = Math.Max(1, LargeChange);

				for (int value = Minimum; value <= Maximum; value += step)
				{
					int x = ValueToX(value) + ControlButton.Width / 2;
					switch (RulersType)
					{
						case RulerTypes.Values:
						case RulerTypes.Auto:
							DrawLabel(g, FormatValue(value), x, rulerTop, rulerHeight, brush, shadow);
							break;
						case RulerTypes.CustomValues:
							if (CustomValues != null)
								DrawLabel(g, GetCustomValue(value), x, rulerTop, rulerHeight, brush, shadow);
							break;
						case RulerTypes.ImageList:
							if (ImageList != null)
							{
								Bitmap image = GetImage(value);
								if (image != null)
									g.DrawImageUnscaled(image, x - image.Width / 2, rulerTop);
							}
							break;
						default:
							int length = Math.Max(2, rulerHeight / 2);
							g.DrawLine(pen, x, top ? rulerTop + rulerHeight - length : rulerTop, x, top ? rulerTop + rulerHeight : rulerTop + length);
							break;
					}
					// The last step lands on Maximum even when the range is not a multiple of it.
					if (value < Maximum && value + step > Maximum)
						value = Maximum - step;
				}
			}
			RulersBitmap = rulers;
		}

		private void DrawLabel(Graphics g, string text, int centerX, int top, int height, Brush brush, Brush shadow)
		{
			SizeF size = g.MeasureString(text, Font);
			float x = centerX - size.Width / 2;
			float y = top + (height - size.Height) / 2;
			if (ShadowEnabled == ExpandedBoolean.True)
				g.DrawString(text, Font, shadow, x + ShadowOffset.X, y + ShadowOffset.Y);
			g.DrawString(text, Font, brush, x, y);
		}

		/// <summary>
		/// The value as ValuesFormat shows it: a composite format ("{0}%") or a number format ("N0").
		/// </summary>
		private string FormatValue(int value)
		{
			try
			{
				if (string.IsNullOrEmpty(ValuesFormat))
					return value.ToString(CultureInfo.CurrentCulture);
				if (ValuesFormat.Contains("{"))
					return string.Format(CultureInfo.CurrentCulture, ValuesFormat, value);
				return value.ToString(ValuesFormat, CultureInfo.CurrentCulture);
			}
			catch (FormatException)
			{
				return value.ToString(CultureInfo.CurrentCulture);
			}
		}
	}
}
