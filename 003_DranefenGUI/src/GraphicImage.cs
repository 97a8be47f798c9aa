/*
 * Represents one thumbnail tile inside an ImagesFlowPanel. UpdateImage builds the bitmap from
 * either a preloaded bitmap or the file path, using the panel's size, fit type and back colour,
 * and can mask it and draw a border image over it. RenderImage later draws that bitmap with
 * opacity, rotation, selection, hover and focus marks and a caption. Most display settings fall
 * back to the panel's values when left unset, and selection state lives in the panel's Selection
 * list, not in the tile. A private lock stops rebuilding, drawing and disposing of the bitmap from
 * overlapping.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Dranefen.Thumbnails;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	public sealed class GraphicImage : IDisposable
	{
		private string name = string.Empty;
		/// <summary>
		/// Color.Empty means the panel's caption colour is used.
		/// </summary>
		private Color captionColor = Color.Empty;

		private ImagesFlowPanel parent;
		private Bitmap image = null;
		private Point location;
		/// <summary>
		/// Zero for either height means the panel's value is used, so assigning 0 goes back to it.
		/// </summary>
		private int captionHeight;
		private int separatorHeight;
		private string path;
		private StringFormat captionFormat;

		private bool isHover = false;
		private bool isDragged = false;
		/// <summary>
		/// When set, this is used instead of path as the thumbnail source.
		/// </summary>
		private Bitmap preloadedImage;

		private bool visible = true;
		public object Tag;

		private object lockModifyObject = new object();

		public GraphicImage(ImagesFlowPanel parent, string imagePath)
		{
			this.parent = parent;
			// The thumbnail is built at once, so the panel's image settings must be ready before
			// construction.
			UpdateImage(imagePath);
		}

		public GraphicImage(ImagesFlowPanel parent, Bitmap image)
		{
			this.parent = parent;
			UpdateImage(image);	
		}

		public string Path
		{
			get { return this.path; }
			// Setting a path rebuilds the thumbnail, but the path is ignored as a source while a
			// preloaded bitmap is set.
			set { this.UpdateImage(value); }
		}

		public int CaptionHeight
		{
			get
			{
				if (this.captionHeight == 0) return Parent.ImageCaptionHeight;
				return this.captionHeight;
			}
			set { this.captionHeight = value; }
		}

		public int SeparatorHeight
		{
			get
			{
				if (this.separatorHeight == 0) return Parent.ImageSeparatorHeight;
				return this.separatorHeight;
			}
			set { this.separatorHeight = value; }
		}

		public Font Font
		{
			get { return this.parent.Font; }
		}

		public Color CaptionColor
		{
			get
			{
				if (captionColor == Color.Empty)
				{
					return parent.ImageCaptionColor;
				}
				return captionColor;
			}
			set { this.captionColor = value; }
		}

		public bool Selected
		{
			// Not stored on the tile: it tests whether the tile is in the panel's list.
			get { return this.Parent.Selection.Contains(this); }
		}

		public Point Location
		{
			get { return this.location; }
			set { this.location = value; }
		}

		public string Caption
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public StringFormat CaptionFormat
		{
			get
			{
				if (captionFormat == null)
				{
					return parent.ImageCaptionFormat;
				}
				return this.captionFormat;
			}
			set { this.captionFormat = value; }
		}

		public bool IsHover
		{
			get { return this.isHover; }
			set { this.isHover = value; }
		}

		public bool IsDragged
		{
			get { return this.isDragged; }
			set { this.isDragged = value; }
		}

		public bool Visible
		{
			get { return this.visible; }
			set
			{
				visible = value;
				// Every assignment lays out the whole panel again, even when the value is
				// unchanged.
				Parent.RepositionImages();
			}
		}

		public ImagesFlowPanel Parent
		{
			get { return this.parent; }
		}

		public Bitmap Image
		{
			get { return this.image; }
		}

		public Color BaseColor
		{
			get { return this.parent.BaseColor; }
		}

		public Color BorderColor
		{
			get { return this.Parent.ImageBorderColor; }
		}

		public void UpdateImage()
		{
			ThumbnailAttributes attr = new ThumbnailAttributes();
			attr.Size = this.parent.ImageSize;
			attr.BackgroundBrush = new SolidBrush(this.parent.BackColor);
			attr.FitType = this.parent.ImageFitType;

			lock (this.lockModifyObject)
			{
				if (this.preloadedImage != null)
				{
					// Using image loaded by grahic tree (or anywhere else)
					this.image = ThumbnailCreator.FromImage(this.preloadedImage, attr);
				}
				else
				{
					this.image = ThumbnailCreator.FromFile(this.path, attr);
				}
				if (this.Parent.UsePaintedBorder)
				{
					IGraphicImagesListHolder holder = this.Parent;
					// The mask is applied first, then the border image is drawn at the top-left
					// corner without scaling.
					Dranefen.Imaging.ImagingHelpers.ApplyMask(this.image, holder.BorderMaskImage);
					using (Graphics gr = Graphics.FromImage(this.image))
					{
						gr.DrawImageUnscaled(holder.BorderImage, new Point());
					}
				}
			}
			// The brush is released after the thumbnail has been built.
			Dranefen.General.Memory.DisposeObject(attr.BackgroundBrush);

			// Invalidating the panel repaints it with the new bitmap.
			this.parent.Invalidate();
		}

		public void UpdateImage(string imagePath)
		{
			this.path = imagePath;
			UpdateImage();
		}

		public void UpdateImage(Bitmap image)
		{
			this.preloadedImage = image;
			UpdateImage();
		}

		internal void RenderImage(PaintEventArgs e, Point imagePoint, Size size)
		{
			RenderImage(e, imagePoint, size, 1.0f);
		}

		/// <summary>
		/// Renders an image with given opacity and position on given graphics object.
		/// </summary>
		/// <param name="imageOpacity">Must be a value between 0 and 1</param>
		internal void RenderImage(PaintEventArgs e, Point imagePoint, Size size, float imageOpacity)
		{
			RenderImage(e, imagePoint, size, imageOpacity, 0.0f);
		}

		/// <summary>
		/// Renders an image with given opacity, position and rotation on given graphics object.
		/// </summary>
		/// <param name="imageOpacity">Must be a value between 0 and 1</param>
		/// <param name="angle">Angle in degrees</param>
		internal void RenderImage(PaintEventArgs e, Point imagePoint, Size size, float imageOpacity, float angle)
		{
			// Nothing is drawn when opacity is zero or below, or when imagePoint is exactly (0,0).
			if (imageOpacity <= 0.0f || imagePoint == Point.Empty) return;
			if (angle != 0.0f)
			{
				Matrix matrix = e.Graphics.Transform;
				// The rotation pivots on the tile's bottom-right corner (imagePoint plus size);
				// ResetTransform at the end undoes it, along with any transform the caller had
				// set.
				matrix.RotateAt(angle, new PointF(imagePoint.X + size.Width, imagePoint.Y + size.Height));
				e.Graphics.Transform = matrix;
				matrix.Dispose();
			}
			if (size.Width <= 0 || size.Height <= 0) return;

			IGraphicImagesListHolder holder = this.Parent;

			int separatorHeight = this.SeparatorHeight;
			float scaleFactor = this.Parent.ScaleFactor;
			Size scaledImageSize = this.parent.ScaledImageSize;

			Rectangle rect = new Rectangle(imagePoint, scaledImageSize);
			// The frame is one pixel smaller so that a 1-pixel pen stays inside the tile: size
			// 120x140 gives a rectangle whose edges fall on pixels 0 and 119 horizontally.
			Rectangle frameRect = new Rectangle(imagePoint, new Size(size.Width - 1, size.Height - 1));
			ImageAttributes attr = new ImageAttributes();
			lock (this.lockModifyObject)
			{
				if (imageOpacity < 1.0f)
				{
					ColorMatrix matrix = new ColorMatrix();
					// Matrix33 scales alpha; 0.5 draws every pixel at half its own alpha.
					matrix.Matrix33 = imageOpacity;
					attr.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
					e.Graphics.DrawImage(this.Image, rect, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, attr);
				}
				else
				{
					e.Graphics.DrawImage(this.Image, rect);
				}
			}

			// The caption sits under the scaled image plus the separator: an image at y 10 with a
			// scaled height of 100 and a separator of 4 puts the caption at y 114.
			Rectangle captionRectangle = new Rectangle(imagePoint.X, imagePoint.Y + rect.Height + separatorHeight,
				size.Width, this.CaptionHeight);

			if (!this.IsDragged)
			{
				// While a selection gesture is under way, the shown state mixes the stored
				// selection with the pending one. Multiple toggles, so a selected tile in the
				// pending set shows as unselected; Range adds the pending set; lassoing shows only
				// the pending set.
				bool isSelected = this.Selected;
				if (Parent.SelectionType == SelectionTypes.Multiple)
				{
					isSelected = this.Selected ^ holder.CurrentSelection.Contains(this);
				}
				else if (Parent.SelectionType == SelectionTypes.Range)
				{
					isSelected = this.Selected || holder.CurrentSelection.Contains(this);
				}
				else if (Parent.IsLassoing)
				{
					isSelected = holder.CurrentSelection.Contains(this);
				}

				if (isSelected)
				{
					if (Parent.UsePaintedBorder)
					{
						e.Graphics.DrawImage(holder.SelectedBorderImage, rect);
					}
					else
					{
						// Border alpha follows opacity: 0.5 gives 127.
						e.Graphics.DrawRectangle(new Pen(Color.FromArgb((int)(imageOpacity * 255.0f), this.BaseColor), 1.0f), frameRect);
					}
				}
				else if (!this.IsHover && !Parent.UsePaintedBorder)
				{
					e.Graphics.DrawRectangle(new Pen(Color.FromArgb((int)(imageOpacity * 255.0f), this.BorderColor), 1.0f), frameRect);
				}
				if (this.IsHover)
				{
					if (Parent.UsePaintedBorder)
					{
						e.Graphics.DrawImage(holder.HoverBorderImage, rect);
					}
					else
					{
						// The hover fill keeps a fixed alpha of 40 whatever the opacity.
						e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(40, this.BaseColor)), frameRect);
						e.Graphics.DrawRectangle(new Pen(Color.FromArgb((int)(imageOpacity * 255.0f), this.BaseColor), 1.0f), frameRect);
					}
				}
				// Should be keyboardFocused
				if (this == this.Parent.KeyboardFocusedImage)
				{
					// The keyboard focus frame surrounds the caption area, not the image.
					e.Graphics.DrawRectangle(this.Parent.KeyboardFocusPen, captionRectangle);
				}
			}
			// Caption
			if (this.parent.ShowImageCaption && !IsDragged)
			{
				e.Graphics.DrawString(Caption, this.Font, new SolidBrush(this.CaptionColor), captionRectangle, this.CaptionFormat);
			}

			e.Graphics.ResetTransform();
			attr.Dispose();
		}

		public void Select()
		{
			// A tile that is already selected is left alone and raises no event.
			if (this.Parent.Selection.Contains(this) == false)
			{
				this.Parent.Selection.Add(this);
				this.Parent.OnSelectionChanged(this.Parent, EventArgs.Empty);
			}
		}

		public void Deselect()
		{
			if (this.Parent.Selection.Contains(this))
			{
				this.Parent.Selection.Remove(this);
				this.Parent.OnSelectionChanged(this.Parent, EventArgs.Empty);
			}
		}

		public void Dispose()
		{
			// Parent is cleared first, so members that read it cannot be used after Dispose.
			this.parent = null;
			lock (this.lockModifyObject)
			{
				if (this.image != null)
				{
					this.image.Dispose();
				}
			}
			if (this.captionFormat != null)
			{
				this.captionFormat.Dispose();
			}
			// The preloaded bitmap is only dropped as a reference, not disposed, which leaves it
			// to whoever supplied it.
			this.preloadedImage = null;
		}
	}
}
