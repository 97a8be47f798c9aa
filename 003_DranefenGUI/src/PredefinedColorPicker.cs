using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// A grid of colour samples to pick from: the system colours, the web (named) colours or a
	/// custom list. A click picks a colour, a double click confirms it.
	/// </summary>
	[DefaultEvent("SelectedColorChanged")]
	public class PredefinedColorPicker : Control, ISupportInitialize
	{
		public enum ColorSetType
		{
			System,
			Web,
			Custom
		}

		private const int SampleSize = 16;
		private const int CellSize = SampleSize + 4;

		private Color color = Color.Empty;
		private ColorSetType colorSet = ColorSetType.Web;
		private List<Color> customColors = new List<Color>();
		private readonly List<Color> colors = new List<Color>();
		private bool initializing;

		public event EventHandler SelectedColorChanged;
		public event EventHandler SelectedColorDoubleClicked;

		public PredefinedColorPicker()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			UpdateColorsList();
		}

		/// <summary>
		/// The picked colour; Color.Empty when none is picked.
		/// </summary>
		public Color Color
		{
			get { return color; }
			set
			{
				if (color.ToArgb() == value.ToArgb() && color.IsEmpty == value.IsEmpty)
					return;
				color = value;
				Invalidate();
				OnSelectedColorChanged(EventArgs.Empty);
			}
		}

		[DefaultValue(ColorSetType.Web)]
		public ColorSetType ColorSet
		{
			get { return colorSet; }
			set
			{
				colorSet = value;
				UpdateColorsList();
			}
		}

		/// <summary>
		/// The colours of the Custom set. The list is kept by reference; call UpdateColorsList after
		/// changing its content.
		/// </summary>
		public List<Color> CustomColors
		{
			get { return customColors; }
			set
			{
				customColors = value ?? new List<Color>();
				UpdateColorsList();
			}
		}

		/// <summary>
		/// Fills the grid again from the colour set.
		/// </summary>
		public void UpdateColorsList()
		{
			if (initializing)
				return;
			colors.Clear();
			switch (colorSet)
			{
				case ColorSetType.System:
				case ColorSetType.Web:
					foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
					{
						Color c = Color.FromKnownColor(known);
						if (c.IsSystemColor == (colorSet == ColorSetType.System) && c.A == 255)
							colors.Add(c);
					}
					break;
				case ColorSetType.Custom:
					colors.AddRange(customColors);
					break;
			}
			Invalidate();
		}

		private int Columns
		{
			get { return Math.Max(1, ClientSize.Width / CellSize); }
		}

		/// <summary>
		/// The bounds of the sample at the index.
		/// </summary>
		private Rectangle GetSampleBounds(int index)
		{
			return new Rectangle((index % Columns) * CellSize + 2, (index / Columns) * CellSize + 2, SampleSize, SampleSize);
		}

		/// <summary>
		/// The index of the sample at the point, or -1.
		/// </summary>
		private int GetSampleIndex(Point point)
		{
			if (point.X < 0 || point.Y < 0 || point.X >= Columns * CellSize)
				return -1;
			int index = (point.Y / CellSize) * Columns + point.X / CellSize;
			return index < colors.Count ? index : -1;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			for (int i = 0; i < colors.Count; i++)
			{
				Rectangle bounds = GetSampleBounds(i);
				using (SolidBrush brush = new SolidBrush(colors[i]))
					e.Graphics.FillRectangle(brush, bounds);
				e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
				if (!color.IsEmpty && colors[i].ToArgb() == color.ToArgb())
				{
					Rectangle mark = Rectangle.Inflate(bounds, 1, 1);
					e.Graphics.DrawRectangle(SystemPens.Highlight, mark.X, mark.Y, mark.Width - 1, mark.Height - 1);
				}
			}
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			int index = GetSampleIndex(e.Location);
			if (index >= 0)
				Color = colors[index];
			base.OnMouseDown(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			if (GetSampleIndex(e.Location) >= 0)
				OnSelectedColorDoubleClicked(EventArgs.Empty);
			base.OnMouseDoubleClick(e);
		}

		protected virtual void OnSelectedColorChanged(EventArgs e)
		{
			if (SelectedColorChanged != null)
				SelectedColorChanged(this, e);
		}

		protected virtual void OnSelectedColorDoubleClicked(EventArgs e)
		{
			if (SelectedColorDoubleClicked != null)
				SelectedColorDoubleClicked(this, e);
		}

		public void BeginInit()
		{
			initializing = true;
		}

		public void EndInit()
		{
			initializing = false;
			UpdateColorsList();
		}
	}
}
