using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.Thumbnails;
using System.ComponentModel;

namespace Dranefen.GUI
{
	[ToolboxItem(true)]
	public sealed class PictureBox : BaseControl
	{
		public enum ImageBackgroundOptions
		{
			Transparent,
			Default,
		}

		public enum ImageFitTypes
		{
			StretchToFit,
			FitWithoutStretch,
			ProportionalFit,
			NoResize,
			Fit = ProportionalFit,
			Resize = StretchToFit,
			Zoom = ProportionalFit
		}

		#region Fields
		private Bitmap _img;
		private Size _TextSize;
		private Bitmap _prevImg;
		/// <summary>
		/// Fallback skin path when the parent form supplies none.
		/// </summary>
		private string defaultPictureBoxSkinPath = R._72033364;
		private ImageFitTypes _fitType = ImageFitTypes.FitWithoutStretch;
		private int _textSeparatorHeight = 10;
		private HorizontalAlignmentTypes _imgHA = HorizontalAlignmentTypes.Center;
		private VerticalAlignmentTypes _imgVA = VerticalAlignmentTypes.Center;
		private ImageBackgroundOptions _bkgnd = ImageBackgroundOptions.Default;
		#endregion

		public PictureBox()
			: base()
		{
			this.ShowText = false;
		}

		#region Properties
		/// <summary>
		/// We must create PictureBox skin that inherits Default skin,
		/// because Default Skin PictureBox is not empty and will not go SkinDesign ones
		/// </summary>
		protected override string DefaultSkinPath
		{
			get
			{
				// Takes the PictureBox skin from the parent SkinnedForm's design only when
				// inheriting and that path is non-empty.
				if (this.SkinType == SkinType.Inherit && this.FindForm() is SkinnedForm)
				{
					SkinnedForm parent = ((SkinnedForm)this.FindForm());

					if (!string.IsNullOrEmpty(parent.SkinDesign.PictureBox.Path))
						return parent.SkinDesign.PictureBox.Path;
				}

				return this.defaultPictureBoxSkinPath;
			}
		}

		protected override Color DefaultBaseColor
		{
			get
			{
				if (this.BaseColorType == SkinType.Inherit && this.FindForm() is SkinnedForm)
				{
					SkinnedForm parent = ((SkinnedForm)this.FindForm());

					if (parent.SkinDesign.PictureBox.BaseColor != Color.Empty)
						return parent.SkinDesign.PictureBox.BaseColor;
				}

				return base.DefaultBaseColor;
			}
		}

		[DefaultValue("Skin_Data_PictureBox")]
		public override string SkinPath
		{
			get
			{
				return base.SkinPath;
			}
			set
			{
				string tmp = value;

				base.SkinPath = tmp;
			}
		}

		/// <summary>
		/// Gets or sets the current image to be shown
		/// </summary>
		public Bitmap Image
		{
			get
			{
				return this._img;
			}
			set
			{
				this._img = value;
				this.HandlePaint();
				this.Invalidate();
			}
		}

		/// <summary>
		/// This specifies how the shown Image will be traeted when wrapped into PictureBox area.
		/// </summary>
		public ImageFitTypes PictureWrap
		{
			get
			{
				return this._fitType;
			}
			set
			{
				this._fitType = value;
				this.HandlePaint();
				this.Invalidate();
			}
		}

		/// <summary>
		/// The height in pixels metweeen Text and Picture areas, if any
		/// </summary>
		public int SeparatorHeight
		{
			get
			{
				return this._textSeparatorHeight;
			}
			set
			{
				this._textSeparatorHeight = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the text assciated with PictureBox
		/// </summary>
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;

				// The text area must be at least one font line high, or the caption would be
				// clipped.
				if (this.Font.Height > this._TextSize.Height)
					this._TextSize.Height = this.Font.Height;

				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the Size of text area, width area will be recalculated to full control width, height can be changed if necessary
		/// </summary>
		public Size TextBoxSize
		{
			get
			{
				return this._TextSize;
			}
			set
			{
				Rectangle rect = this.PictureRectangle;

				// because of TextRenderer for CaptionBar Control it should be bigger then font height
				if (this.Font.Height > value.Height)
					value.Height = this.Font.Height;

				// Text area width always follows the picture width, which is the full client
				// width.
				value.Width = rect.Width;
				this._TextSize = value;
				this.HandlePaint();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets rectangle part of where to draw picture
		/// </summary>
		public Rectangle PictureRectangle
		{
			get
			{
				Rectangle result = new Rectangle();
				Rectangle textRect = new Rectangle();

				if (!string.IsNullOrEmpty(this.Text))
					textRect = new Rectangle(new Point(textRect.X, textRect.Y), this.TextBoxSize);

				int pictureToTextGap = 0;
				// With no text, the picture takes the whole client area. Otherwise it is shortened
				// by separator plus text height, e.g. 100 high with a gap of 10 and text 13 leaves
				// 77.
				if (!string.IsNullOrEmpty(this.Text))
					pictureToTextGap = this.SeparatorHeight + textRect.Height;

				result.Size = new Size(this.ClientRectangle.Width, this.ClientRectangle.Height - pictureToTextGap);
				result.Location = this.ClientRectangle.Location;

				return result;
			}
		}

		/// <summary>
		/// Horisontal line of Alignment on the given image
		/// </summary>
		public HorizontalAlignmentTypes PictureHorizontalAlignment
		{
			get
			{
				return this._imgHA;
			}
			set
			{
				this._imgHA = value;
				this.HandlePaint();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Vertical line of Alignment on the given image
		/// </summary>
		public VerticalAlignmentTypes PictureVerticalAlignment
		{
			get
			{
				return this._imgVA;
			}
			set
			{
				this._imgVA = value;
				this.HandlePaint();
				this.Invalidate();
			}
		}

		[DefaultValue(ImageBackgroundOptions.Default)]
		public ImageBackgroundOptions ImageBackground
		{
			get { return this._bkgnd; }
			set
			{
				this._bkgnd = value;
				// Unlike the other setters this doesn't invalidate, so the new background shows on
				// the next repaint.
				this.HandlePaint();
			}
		}
		#endregion

		#region EventHandlers
		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);

			Rectangle nonTextRect = this.PictureRectangle;

			if (!string.IsNullOrEmpty(this.Text))
			{
				// The caption sits below the picture area, offset by the separator.
				Point textPoint = new Point(nonTextRect.X, nonTextRect.Y + nonTextRect.Height + this.SeparatorHeight);
				Rectangle textRect = new Rectangle(textPoint, this.TextBoxSize);
				this.DrawText(pevent, textRect);
			}

			if (this.Image != null)
				if (this._prevImg != null)
					try
					{
						// The thumbnail is pre-rendered by HandlePaint, already fitted and aligned
						// to the picture area, so it is drawn unscaled at the origin.
						pevent.Graphics.DrawImage(this._prevImg, new Point(0, 0));
					}
					catch
					{
					}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// Reassigning the text size recomputes its width for the new client width before the
			// thumbnail is rebuilt.
			this.TextBoxSize = this._TextSize;
			this.HandlePaint();
		}
		#endregion

		private void HandlePaint()
		{
			if (this.Image != null)
			{
				Rectangle srcRect = this.PictureRectangle;

				try
				{
					// A zero or negative picture area, such as when the control is smaller than
					// the caption, skips rendering and keeps the previous thumbnail.
					if (srcRect.Width > 0 && srcRect.Height > 0)
					{
						ThumbnailAttributes attr = new ThumbnailAttributes();
						attr.FitType = (ThumbnailFitTypes)this.PictureWrap;
						attr.HorizontalAlignment = this._imgHA;
						attr.VerticalAlignment = this._imgVA;
						attr.Size = srcRect.Size;

						switch (this.ImageBackground)
						{
							case ImageBackgroundOptions.Transparent:
								attr.BackgroundBrush = new SolidBrush(Color.Transparent);
								break;

							default:
							case ImageBackgroundOptions.Default:
								attr.BackgroundBrush = new SolidBrush(this.GetPictureBackColor());
								break;
						}

						if (this._prevImg != null)
							this._prevImg.Dispose();

						this._prevImg = ThumbnailCreator.FromImage(this.Image, attr);
						// The brush is only needed while the thumbnail is created.
						Memory.DisposeObject(attr.BackgroundBrush);
					}
				}
				catch
				{
					// If rendering fails, a red placeholder of the picture area's size is shown
					// instead.
					this._prevImg = new Bitmap(srcRect.Width, srcRect.Height);
					using (Graphics g = Graphics.FromImage(this._prevImg))
						g.FillRectangle(System.Drawing.Brushes.Red, srcRect);
				}
			}
			else
				Memory.DisposeObject(this._prevImg);
		}

		/// <summary>
		/// Gets backcolor for thumbnail, while Picutebox disabled it deffers
		/// </summary>
		public Color GetPictureBackColor()
		{
			// Samples an inner pixel of the skin's centre bitmap for the current state so the
			// thumbnail background matches the skin; without a centre bitmap BackColor is used.
			if (this.Enabled)
			{
				if (this.CurrentStructure.Normal.Center != null)
					return this.CurrentStructure.Normal.Center.GetPixel(1, 1);
			}
			else
				if (this.CurrentStructure.Disabled.Center != null)
					return this.CurrentStructure.Disabled.Center.GetPixel(1, 1);

			return this.BackColor;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The caller-owned image isn't disposed, only released; the thumbnail is owned
				// here and disposed.
				this._img = null;

				if (this._prevImg != null)
					this._prevImg.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
