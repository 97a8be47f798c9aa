using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Dranefen.Thumbnails;

namespace Dranefen.GUI
{
	/// <summary>
	/// A grid of thumbnails (GraphicImage) that flow left to right and wrap at the right edge, each
	/// with its caption below. Images are selected with the mouse (Ctrl toggles, Shift adds a range,
	/// dragging on the background draws a lasso) and the keyboard (arrows, Shift, Space, Ctrl+A);
	/// dragging a selected image out raises DragOutside and a right click ImageContextMenuShowing.
	/// </summary>
	public class ImagesFlowPanel : ScrollableControl, IGraphicImagesListHolder, ISupportInitialize
	{
		public delegate void ImageMouseHandler(object sender, ImageMouseEventArgs e);
		public delegate void ImageContextHandler(object sender, ImageContextEventArgs e);
		public delegate void DragOutsideHandler(object sender, DragOutsideEventArgs e);

		#region Fields

		private readonly GraphicImagesList images;
		private readonly GraphicImagesList selection;
		private readonly GraphicImagesList currentSelection;

		private Size imageSize = new Size(100, 100);
		private float scaleFactor = 1.0f;
		private ThumbnailFitTypes imageFitType = ThumbnailFitTypes.ProportionalFit;
		private int horizontalSpacing = 5;
		private int verticalSpacing = 5;
		private int imageCaptionHeight = 15;
		private int imageSeparatorHeight = 2;
		private Color imageCaptionColor = Color.Black;
		private StringFormat imageCaptionFormat;
		private Color imageBorderColor = Color.LightGray;
		private Color baseColor = SystemColors.Highlight;
		private bool showImageCaption = true;
		private bool usePaintedBorder;
		private bool selectionEnabled = true;
		private bool allowDragDrop = true;
		private bool autoHeight;
		private Size dragStartDistance = SystemInformation.DragSize;
		private ContextMenuStrip imageContextMenu;
		private Pen keyboardFocusPen;
		private bool initializing;

		private GraphicImage keyboardFocusedImage;
		private GraphicImage anchorImage;
		private GraphicImage hoverImage;
		private GraphicImage mouseDownImage;
		private Point mouseDownLocation;
		private bool narrowSelectionOnUp;
		private bool isLassoing;
		private Rectangle lassoRectangle;
		private int columns = 1;

		private Bitmap borderMaskImage;
		private Bitmap borderImage;
		private Bitmap selectedBorderImage;
		private Bitmap hoverBorderImage;

		#endregion

		public ImagesFlowPanel()
		{
			this.SetStyle(ControlStyles.UserPaint
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw
				| ControlStyles.Selectable, true);
			this.images = new GraphicImagesList(this, false);
			this.selection = new GraphicImagesList(this, true);
			this.currentSelection = new GraphicImagesList(this, true);
			this.imageCaptionFormat = new StringFormat();
			this.imageCaptionFormat.Alignment = StringAlignment.Center;
			this.imageCaptionFormat.LineAlignment = StringAlignment.Center;
			this.imageCaptionFormat.Trimming = StringTrimming.EllipsisCharacter;
			this.imageCaptionFormat.FormatFlags = StringFormatFlags.NoWrap;
			this.keyboardFocusPen = new Pen(Color.DimGray, 1.0f);
			this.keyboardFocusPen.DashStyle = DashStyle.Dot;
			this.BackColor = SystemColors.Window;
			this.AutoScroll = true;
		}

		#region Properties

		/// <summary>
		/// The images shown, in display order.
		/// </summary>
		[Browsable(false)]
		public GraphicImagesList Images
		{
			get { return this.images; }
		}

		/// <summary>
		/// The selected images in the order they were selected.
		/// </summary>
		[Browsable(false)]
		public GraphicImagesList Selection
		{
			get { return this.selection; }
		}

		/// <summary>
		/// The images inside the lasso while one is drawn.
		/// </summary>
		[Browsable(false)]
		public GraphicImagesList CurrentSelection
		{
			get { return this.currentSelection; }
		}

		/// <summary>
		/// The size thumbnails are made at; they are drawn at ScaledImageSize.
		/// </summary>
		public Size ImageSize
		{
			get { return this.imageSize; }
			set
			{
				this.imageSize = value;
				this.ReleaseBorderImages();
				this.RepositionImages();
			}
		}

		[DefaultValue(1.0f)]
		public float ScaleFactor
		{
			get { return this.scaleFactor; }
			set
			{
				this.scaleFactor = value;
				this.ReleaseBorderImages();
				this.RepositionImages();
			}
		}

		[Browsable(false)]
		public Size ScaledImageSize
		{
			get { return new Size((int)(this.imageSize.Width * this.scaleFactor), (int)(this.imageSize.Height * this.scaleFactor)); }
		}

		[DefaultValue(ThumbnailFitTypes.ProportionalFit)]
		public ThumbnailFitTypes ImageFitType
		{
			get { return this.imageFitType; }
			set { this.imageFitType = value; }
		}

		[DefaultValue(5)]
		public int HorizontalSpacing
		{
			get { return this.horizontalSpacing; }
			set { this.horizontalSpacing = value; this.RepositionImages(); }
		}

		[DefaultValue(5)]
		public int VerticalSpacing
		{
			get { return this.verticalSpacing; }
			set { this.verticalSpacing = value; this.RepositionImages(); }
		}

		[DefaultValue(15)]
		public int ImageCaptionHeight
		{
			get { return this.imageCaptionHeight; }
			set { this.imageCaptionHeight = value; this.RepositionImages(); }
		}

		/// <summary>
		/// The gap between a thumbnail and its caption.
		/// </summary>
		[DefaultValue(2)]
		public int ImageSeparatorHeight
		{
			get { return this.imageSeparatorHeight; }
			set { this.imageSeparatorHeight = value; this.RepositionImages(); }
		}

		public Color ImageCaptionColor
		{
			get { return this.imageCaptionColor; }
			set { this.imageCaptionColor = value; this.Invalidate(); }
		}

		[Browsable(false)]
		public StringFormat ImageCaptionFormat
		{
			get { return this.imageCaptionFormat; }
			set { this.imageCaptionFormat = value; this.Invalidate(); }
		}

		public Color ImageBorderColor
		{
			get { return this.imageBorderColor; }
			set { this.imageBorderColor = value; this.Invalidate(); }
		}

		/// <summary>
		/// The colour of selection and hover frames.
		/// </summary>
		public Color BaseColor
		{
			get { return this.baseColor; }
			set { this.baseColor = value; this.Invalidate(); }
		}

		[DefaultValue(true)]
		public bool ShowImageCaption
		{
			get { return this.showImageCaption; }
			set { this.showImageCaption = value; this.RepositionImages(); }
		}

		/// <summary>
		/// Frames thumbnails with the skin's border images instead of drawn rectangles.
		/// </summary>
		[DefaultValue(false)]
		public bool UsePaintedBorder
		{
			get { return this.usePaintedBorder; }
			set { this.usePaintedBorder = value; this.Invalidate(); }
		}

		[DefaultValue(true)]
		public bool SelectionEnabled
		{
			get { return this.selectionEnabled; }
			set
			{
				this.selectionEnabled = value;
				if (!value && this.selection.Count > 0)
				{
					this.selection.Clear();
					this.OnSelectionChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Whether selected images can be dragged out of the panel.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowDragDrop
		{
			get { return this.allowDragDrop; }
			set { this.allowDragDrop = value; }
		}

		/// <summary>
		/// The distance the mouse must move with the button down before a drag starts.
		/// </summary>
		public Size DragStartDistance
		{
			get { return this.dragStartDistance; }
			set { this.dragStartDistance = value; }
		}

		/// <summary>
		/// When set, the panel's height follows its content instead of scrolling.
		/// </summary>
		[DefaultValue(false)]
		public bool AutoHeight
		{
			get { return this.autoHeight; }
			set { this.autoHeight = value; this.RepositionImages(); }
		}

		/// <summary>
		/// The menu shown on a right click over an image.
		/// </summary>
		public ContextMenuStrip ImageContextMenu
		{
			get { return this.imageContextMenu; }
			set { this.imageContextMenu = value; }
		}

		/// <summary>
		/// The image the keyboard works on; it is drawn with a dotted frame around its caption.
		/// </summary>
		[Browsable(false)]
		public GraphicImage KeyboardFocusedImage
		{
			get { return this.keyboardFocusedImage; }
			set { this.keyboardFocusedImage = value; this.Invalidate(); }
		}

		[Browsable(false)]
		public Pen KeyboardFocusPen
		{
			get { return this.keyboardFocusPen; }
		}

		/// <summary>
		/// How a click changes the selection, from the modifier keys held: Ctrl toggles (Multiple),
		/// Shift adds a range (Range), both add a range (MultipleRange), none replaces (Single).
		/// </summary>
		[Browsable(false)]
		public SelectionTypes SelectionType
		{
			get
			{
				if (!this.selectionEnabled)
					return SelectionTypes.None;
				Keys keys = Control.ModifierKeys;
				if (keys == (Keys.Control | Keys.Shift))
					return SelectionTypes.MultipleRange;
				if (keys == Keys.Control)
					return SelectionTypes.Multiple;
				if (keys == Keys.Shift)
					return SelectionTypes.Range;
				return SelectionTypes.Single;
			}
		}

		[Browsable(false)]
		public bool IsLassoing
		{
			get { return this.isLassoing; }
		}

		#endregion

		#region Events

		public event ImageMouseHandler ImageMouseClick;
		public event ImageMouseHandler ImageMouseDoubleClick;
		public event EventHandler SelectionChanged;
		public event ImageContextHandler ImageContextMenuShowing;
		public event DragOutsideHandler DragOutside;

		protected internal virtual void OnSelectionChanged(object sender, EventArgs e)
		{
			this.Invalidate();
			if (this.SelectionChanged != null)
				this.SelectionChanged(sender, e);
		}

		protected virtual void OnImageMouseClick(ImageMouseEventArgs e)
		{
			if (this.ImageMouseClick != null)
				this.ImageMouseClick(this, e);
		}

		protected virtual void OnImageMouseDoubleClick(ImageMouseEventArgs e)
		{
			if (this.ImageMouseDoubleClick != null)
				this.ImageMouseDoubleClick(this, e);
		}

		protected virtual void OnImageContextMenuShowing(ImageContextEventArgs e)
		{
			if (this.ImageContextMenuShowing != null)
				this.ImageContextMenuShowing(this, e);
		}

		protected virtual void OnDragOutside(DragOutsideEventArgs e)
		{
			if (this.DragOutside != null)
				this.DragOutside(this, e);
		}

		#endregion

		#region IGraphicImagesListHolder

		void IGraphicImagesListHolder.OnAdd(GraphicImage image, bool reposition)
		{
			if (reposition)
				this.RepositionImages();
		}

		void IGraphicImagesListHolder.OnRemove(GraphicImage image, bool reposition)
		{
			bool wasSelected = this.selection.Contains(image);
			this.selection.Remove(image);
			this.currentSelection.Remove(image);
			if (this.keyboardFocusedImage == image) this.keyboardFocusedImage = null;
			if (this.anchorImage == image) this.anchorImage = null;
			if (this.hoverImage == image) this.hoverImage = null;
			if (reposition)
				this.RepositionImages();
			if (wasSelected)
				this.OnSelectionChanged(this, EventArgs.Empty);
		}

		void IGraphicImagesListHolder.OnClear()
		{
			bool hadSelection = this.selection.Count > 0;
			this.selection.Clear();
			this.currentSelection.Clear();
			this.keyboardFocusedImage = this.anchorImage = this.hoverImage = this.mouseDownImage = null;
			this.RepositionImages();
			if (hadSelection)
				this.OnSelectionChanged(this, EventArgs.Empty);
		}

		[Browsable(false)]
		public Bitmap BorderMaskImage
		{
			get
			{
				if (this.borderMaskImage == null)
					this.borderMaskImage = this.ComposeBorder(Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Mask_TopLeft, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Mask_Top, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Mask_TopRight,
						Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Mask_Left, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Mask_Center, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Mask_Right,
						Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Mask_BottomLeft, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Mask_Bottom, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Mask_BottomRight);
				return this.borderMaskImage;
			}
		}

		[Browsable(false)]
		public Bitmap BorderImage
		{
			get
			{
				if (this.borderImage == null)
					this.borderImage = this.ComposeBorder(Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Border_TopLeft, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Border_Top, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Border_TopRight,
						Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Border_Left, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Border_Center, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Border_Right,
						Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Border_BottomLeft, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Border_Bottom, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Border_BottomRight);
				return this.borderImage;
			}
		}

		[Browsable(false)]
		public Bitmap SelectedBorderImage
		{
			get
			{
				if (this.selectedBorderImage == null)
					this.selectedBorderImage = this.ComposeBorder(Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Selected_TopLeft, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Selected_Top, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Selected_TopRight,
						Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Selected_Left, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Selected_Center, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Selected_Right,
						Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Selected_BottomLeft, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Selected_Bottom, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Selected_BottomRight);
				return this.selectedBorderImage;
			}
		}

		[Browsable(false)]
		public Bitmap HoverBorderImage
		{
			get
			{
				if (this.hoverBorderImage == null)
					this.hoverBorderImage = this.ComposeBorder(Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Hover_TopLeft, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Hover_Top, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Hover_TopRight,
						Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Hover_Left, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Hover_Center, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Hover_Right,
						Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Hover_BottomLeft, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Hover_Bottom, Dranefen.Skin.Skin.Skin_ImagesFlowPanel_Hover_BottomRight);
				return this.hoverBorderImage;
			}
		}

		/// <summary>
		/// Builds a frame of ScaledImageSize from nine skin pieces: the corners at their size, the
		/// edges and the centre stretched between them.
		/// </summary>
		private Bitmap ComposeBorder(Bitmap topLeft, Bitmap top, Bitmap topRight, Bitmap left, Bitmap center, Bitmap right, Bitmap bottomLeft, Bitmap bottom, Bitmap bottomRight)
		{
			Size size = this.ScaledImageSize;
			Bitmap result = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
			using (Graphics g = Graphics.FromImage(result))
			{
				int w = result.Width, h = result.Height;
				int l = topLeft.Width, r = topRight.Width, t = topLeft.Height, b = bottomLeft.Height;
				g.DrawImage(center, new Rectangle(l, t, w - l - r, h - t - b));
				g.DrawImage(top, new Rectangle(l, 0, w - l - r, t));
				g.DrawImage(bottom, new Rectangle(l, h - b, w - l - r, b));
				g.DrawImage(left, new Rectangle(0, t, l, h - t - b));
				g.DrawImage(right, new Rectangle(w - r, t, r, h - t - b));
				g.DrawImage(topLeft, new Rectangle(0, 0, l, t));
				g.DrawImage(topRight, new Rectangle(w - r, 0, r, t));
				g.DrawImage(bottomLeft, new Rectangle(0, h - b, l, b));
				g.DrawImage(bottomRight, new Rectangle(w - r, h - b, r, b));
			}
			return result;
		}

		private void ReleaseBorderImages()
		{
			Dranefen.General.Memory.DisposeObject(this.borderMaskImage);
			Dranefen.General.Memory.DisposeObject(this.borderImage);
			Dranefen.General.Memory.DisposeObject(this.selectedBorderImage);
			Dranefen.General.Memory.DisposeObject(this.hoverBorderImage);
			this.borderMaskImage = this.borderImage = this.selectedBorderImage = this.hoverBorderImage = null;
		}

		#endregion

		#region Layout

		/// <summary>
		/// The size of one cell: the thumbnail plus, when captions are shown, the gap and caption.
		/// </summary>
		private Size CellSize
		{
			get
			{
				Size size = this.ScaledImageSize;
				if (this.showImageCaption)
					size.Height += this.imageSeparatorHeight + this.imageCaptionHeight;
				return size;
			}
		}

		/// <summary>
		/// Places the visible images row by row (in content coordinates) and sets the scroll range,
		/// or the height when AutoHeight is set.
		/// </summary>
		public void RepositionImages()
		{
			if (this.initializing)
				return;
			Size cell = this.CellSize;
			int width = this.ClientSize.Width;
			this.columns = Math.Max(1, (width - this.horizontalSpacing) / Math.Max(1, cell.Width + this.horizontalSpacing));
			int x = this.horizontalSpacing;
			int y = this.verticalSpacing;
			int column = 0;
			int bottom = 0;
			foreach (GraphicImage image in this.images)
			{
				if (!image.Visible)
					continue;
				if (column == this.columns)
				{
					column = 0;
					x = this.horizontalSpacing;
					y += cell.Height + this.verticalSpacing;
				}
				image.Location = new Point(x, y);
				bottom = y + cell.Height + this.verticalSpacing;
				x += cell.Width + this.horizontalSpacing;
				column++;
			}
			if (this.autoHeight)
			{
				this.AutoScrollMinSize = Size.Empty;
				this.Height = Math.Max(bottom, this.MinimumSize.Height) + (this.Height - this.ClientSize.Height);
			}
			else
				this.AutoScrollMinSize = new Size(0, bottom);
			this.Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.RepositionImages();
		}

		private Rectangle GetImageRectangle(GraphicImage image)
		{
			Point location = image.Location;
			location.Offset(this.AutoScrollPosition);
			return new Rectangle(location, this.CellSize);
		}

		/// <summary>
		/// The image whose cell holds the point (client coordinates), or null.
		/// </summary>
		public GraphicImage GetImageAt(Point location)
		{
			foreach (GraphicImage image in this.images)
			{
				if (image.Visible && this.GetImageRectangle(image).Contains(location))
					return image;
			}
			return null;
		}

		private void ScrollToImage(GraphicImage image)
		{
			Rectangle rect = this.GetImageRectangle(image);
			if (rect.Top < 0 || rect.Bottom > this.ClientSize.Height)
			{
				int top = image.Location.Y - this.verticalSpacing;
				if (rect.Bottom > this.ClientSize.Height)
					top = image.Location.Y + rect.Height + this.verticalSpacing - this.ClientSize.Height;
				this.AutoScrollPosition = new Point(0, Math.Max(0, top));
			}
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach (GraphicImage image in this.images)
			{
				if (!image.Visible)
					continue;
				Rectangle rect = this.GetImageRectangle(image);
				if (rect.IntersectsWith(e.ClipRectangle))
					image.RenderImage(e, rect.Location, this.ScaledImageSize);
			}
			if (this.isLassoing)
			{
				using (SolidBrush fill = new SolidBrush(Color.FromArgb(40, this.baseColor)))
					e.Graphics.FillRectangle(fill, this.lassoRectangle);
				using (Pen pen = new Pen(this.baseColor))
					e.Graphics.DrawRectangle(pen, this.lassoRectangle);
			}
		}

		#endregion

		#region Selection

		/// <summary>
		/// Selects every image; one SelectionChanged is raised.
		/// </summary>
		public void SelectAll()
		{
			if (!this.selectionEnabled)
				return;
			foreach (GraphicImage image in this.images)
			{
				if (image.Visible && !this.selection.Contains(image))
					this.selection.Add(image);
			}
			this.OnSelectionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Clears the selection; one SelectionChanged is raised.
		/// </summary>
		public void DeselectAll()
		{
			if (this.selection.Count == 0)
				return;
			this.selection.Clear();
			this.OnSelectionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Adds the images between the two (in display order, both included) to the selection.
		/// </summary>
		private void SelectRange(GraphicImage from, GraphicImage to)
		{
			int a = this.images.IndexOf(from);
			int b = this.images.IndexOf(to);
			if (a < 0) a = b;
			for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++)
			{
				GraphicImage image = this.images[i];
				if (image.Visible && !this.selection.Contains(image))
					this.selection.Add(image);
			}
		}

		/// <summary>
		/// Changes the selection for a click or key on an image, as the selection type says.
		/// </summary>
		private void ApplySelection(GraphicImage image, SelectionTypes type)
		{
			switch (type)
			{
				case SelectionTypes.Single:
					this.selection.Clear();
					this.selection.Add(image);
					this.anchorImage = image;
					break;
				case SelectionTypes.Multiple:
					if (this.selection.Contains(image))
						this.selection.Remove(image);
					else
						this.selection.Add(image);
					this.anchorImage = image;
					break;
				case SelectionTypes.Range:
					this.selection.Clear();
					this.SelectRange(this.anchorImage != null ? this.anchorImage : image, image);
					break;
				case SelectionTypes.MultipleRange:
					this.SelectRange(this.anchorImage != null ? this.anchorImage : image, image);
					break;
				default:
					return;
			}
			this.OnSelectionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Ends a lasso: Single replaces the selection with the images inside it, Multiple toggles
		/// them and the range types add them.
		/// </summary>
		private void ApplyLasso(SelectionTypes type)
		{
			if (type == SelectionTypes.Single)
				this.selection.Clear();
			foreach (GraphicImage image in this.currentSelection)
			{
				if (type == SelectionTypes.Multiple && this.selection.Contains(image))
					this.selection.Remove(image);
				else if (!this.selection.Contains(image))
					this.selection.Add(image);
			}
			this.currentSelection.Clear();
			this.OnSelectionChanged(this, EventArgs.Empty);
		}

		#endregion

		#region Mouse

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Focus();
			this.narrowSelectionOnUp = false;
			this.mouseDownLocation = e.Location;
			GraphicImage image = this.GetImageAt(e.Location);
			this.mouseDownImage = image;
			if (image != null)
			{
				this.KeyboardFocusedImage = image;
				SelectionTypes type = this.SelectionType;
				if (type == SelectionTypes.Single && this.selection.Contains(image))
				{
					// Kept so a multi-selection can be dragged; a plain click narrows it on release.
					this.narrowSelectionOnUp = e.Button == MouseButtons.Left;
					this.anchorImage = image;
				}
				else if (e.Button == MouseButtons.Left || !this.selection.Contains(image))
					this.ApplySelection(image, type);
			}
			else if (e.Button == MouseButtons.Left && this.selectionEnabled)
			{
				this.isLassoing = true;
				this.lassoRectangle = new Rectangle(e.Location, Size.Empty);
				this.currentSelection.Clear();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (this.isLassoing)
			{
				this.lassoRectangle = Rectangle.FromLTRB(Math.Min(this.mouseDownLocation.X, e.X), Math.Min(this.mouseDownLocation.Y, e.Y),
					Math.Max(this.mouseDownLocation.X, e.X), Math.Max(this.mouseDownLocation.Y, e.Y));
				this.currentSelection.Clear();
				foreach (GraphicImage image in this.images)
				{
					if (image.Visible && this.GetImageRectangle(image).IntersectsWith(this.lassoRectangle))
						this.currentSelection.Add(image);
				}
				this.Invalidate();
			}
			else if (e.Button == MouseButtons.Left && this.mouseDownImage != null && this.allowDragDrop && this.selection.Count > 0
				&& (Math.Abs(e.X - this.mouseDownLocation.X) >= this.dragStartDistance.Width || Math.Abs(e.Y - this.mouseDownLocation.Y) >= this.dragStartDistance.Height))
			{
				this.mouseDownImage = null;
				this.narrowSelectionOnUp = false;
				this.StartDragOutside();
			}

			GraphicImage hover = this.GetImageAt(e.Location);
			if (hover != this.hoverImage)
			{
				if (this.hoverImage != null) this.hoverImage.IsHover = false;
				this.hoverImage = hover;
				if (hover != null) hover.IsHover = true;
				this.Invalidate();
			}
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Drags the selection out: DragOutside lets handlers set the data (the selected paths by
		/// default) and the allowed effects, then the drag runs.
		/// </summary>
		private void StartDragOutside()
		{
			GraphicImagesList dragged = new GraphicImagesList(this, true);
			List<string> paths = new List<string>();
			foreach (GraphicImage image in this.selection)
			{
				dragged.Add(image);
				if (!String.IsNullOrEmpty(image.Path))
					paths.Add(image.Path);
			}
			DragOutsideEventArgs args = new DragOutsideEventArgs(dragged);
			args.DragData = paths;
			this.OnDragOutside(args);
			if (args.DragData == null)
				return;
			foreach (GraphicImage image in dragged) image.IsDragged = true;
			this.Invalidate();
			try
			{
				this.DoDragDrop(args.DragData, args.Effect);
			}
			finally
			{
				foreach (GraphicImage image in dragged) image.IsDragged = false;
				this.Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (this.isLassoing)
			{
				this.isLassoing = false;
				this.ApplyLasso(this.SelectionType);
			}
			else
			{
				GraphicImage image = this.GetImageAt(e.Location);
				if (image != null && image == this.mouseDownImage)
				{
					if (this.narrowSelectionOnUp)
						this.ApplySelection(image, SelectionTypes.Single);
					this.OnImageMouseClick(new ImageMouseEventArgs(image, e));
					if (e.Button == MouseButtons.Right)
					{
						ImageContextEventArgs context = new ImageContextEventArgs(image, e.Location);
						this.OnImageContextMenuShowing(context);
						if (!context.Cancel && this.imageContextMenu != null)
							this.imageContextMenu.Show(this, e.Location);
					}
				}
			}
			this.narrowSelectionOnUp = false;
			this.mouseDownImage = null;
			base.OnMouseUp(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			GraphicImage image = this.GetImageAt(e.Location);
			if (image != null)
				this.OnImageMouseDoubleClick(new ImageMouseEventArgs(image, e));
			base.OnMouseDoubleClick(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (this.hoverImage != null)
			{
				this.hoverImage.IsHover = false;
				this.hoverImage = null;
				this.Invalidate();
			}
			base.OnMouseLeave(e);
		}

		#endregion

		#region Keyboard

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Arrows move the keyboard focus (Up and Down by one row) and select the image reached;
		/// with Shift the range from the anchor is selected, with Ctrl only the focus moves. Space
		/// toggles the focused image and Ctrl+A selects all.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
			{
				this.SelectAll();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Space && this.keyboardFocusedImage != null)
			{
				this.ApplySelection(this.keyboardFocusedImage, SelectionTypes.Multiple);
				e.Handled = true;
			}
			else
			{
				int step = 0;
				switch (e.KeyCode)
				{
					case Keys.Left: step = -1; break;
					case Keys.Right: step = 1; break;
					case Keys.Up: step = -this.columns; break;
					case Keys.Down: step = this.columns; break;
				}
				if (step != 0 && this.images.Count > 0)
				{
					int index = this.keyboardFocusedImage != null ? this.images.IndexOf(this.keyboardFocusedImage) + step : 0;
					if (index >= 0 && index < this.images.Count)
					{
						GraphicImage target = this.images[index];
						this.KeyboardFocusedImage = target;
						if (e.Modifiers != Keys.Control)
							this.ApplySelection(target, e.Shift ? SelectionTypes.Range : SelectionTypes.Single);
						this.ScrollToImage(target);
					}
					e.Handled = true;
				}
			}
			base.OnKeyDown(e);
		}

		#endregion

		#region ISupportInitialize

		public void BeginInit()
		{
			this.initializing = true;
		}

		public void EndInit()
		{
			this.initializing = false;
			this.RepositionImages();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.images.Clear(true);
				this.ReleaseBorderImages();
				this.keyboardFocusPen.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
