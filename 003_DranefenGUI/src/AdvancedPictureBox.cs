/*
 * Shows a bitmap inside a Windows Forms control at an adjustable zoom and scroll offset. Around
 * the image it draws a background, a page border with a soft shadow, and a small framed thumbnail
 * with a box marking the visible part. The user can draw, combine, move and stretch a selection
 * region, whose outline is animated by a timer. The Zoom and ScrollOffset setters recompute scroll
 * ranges, offsets, the selection outline, the shadow bitmaps and a pre-scaled copy of the image,
 * and OnPaint draws from that cached state. On a left press the mouse handlers choose one mode
 * flag, move events act on that flag, and release commits the result to the selection region and
 * to a history of combine operations.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Dranefen.General;

#endregion

namespace Dranefen.GUI
{
    /// <summary>
    /// Picture box control that supports zooming, scrolling, an image tracker
    /// (miniature navigator) and interactive region selection.
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class AdvancedPictureBox : ZoomableControl
    {
        #region private vars

        /// <summary>
        /// True from a left press that starts a new selection until release. While it is set,
        /// PaintSelection draws the path being dragged even if the committed selection is empty.
        /// </summary>
        protected bool IsSelecting=false;

        /// <summary>
        /// Set when the press lands inside a selection rectangle and no Shift, Control or Alt
        /// modifier is held. SelectionMove then updates SelectionOffset, and OnMouseUp applies that
        /// offset to the region and its history.
        /// </summary>
        protected bool IsSelectionMoving=false;

        /// <summary>
        /// True while a bounding-box handle is being dragged. The Zoom setter ignores every new
        /// value while this is set, so the client-to-image scale cannot change in the middle of a
        /// stretch.
        /// </summary>
        protected bool IsSelectionTransforming=false;

        /// <summary>
        /// Which handle is being dragged. It is the index of the hit rectangle in
        /// _selectionControlPoints plus one, because None occupies value 0 of the enum.
        /// </summary>
        protected SelectionBoundingBoxes SelectionBoundingBox=SelectionBoundingBoxes.None;

        /// <summary>
        /// Set on a left press when selection is not allowed, so the drag pans the image
        /// (ImageMove) or, with AllowDraggingOutside, may start a drag-and-drop.
        /// </summary>
        protected bool IsImageMoving=false;

        /// <summary>
        /// Set when the press lands on the thumbnail but outside the zoom box, or when nothing can
        /// scroll. Moving the mouse then relocates the thumbnail.
        /// </summary>
        protected bool IsImageTrackerMoving=false;

        /// <summary>
        /// Set when the press lands inside the zoom box of a scrollable image. Moving the mouse
        /// then scrolls the main view through ZoomBoxMove.
        /// </summary>
        protected bool IsZoomBoxMoving=false;

        /// <summary>
        /// When true, a left click released at the exact point where it was pressed clears a
        /// non-empty selection in OnMouseUp.
        /// </summary>
        protected bool ResetSelectionOnSameLocation=true;

        /// <summary>
        /// Offset in client pixels of a selection being dragged. SetSelectionDrawing adds it to the
        /// outline, and OnMouseUp divides it by the zoom to get image pixels before moving the
        /// region, then resets it to zero.
        /// </summary>
        protected Point SelectionOffset=new Point();

        /// <summary>
        /// Copy of the image scaled to the current zoom, built by SetResampledImage only when zoom
        /// is below 1. PaintImage draws it unscaled in place of stretching the full bitmap every
        /// frame.
        /// </summary>
        protected Bitmap ResampledImage;

        /// <summary>
        /// Lowest horizontal scroll offset, set in the Zoom setter as client width minus scrollbar
        /// width minus zoomed image width. Example: client 500, bar 17, zoomed width 1000 gives
        /// -517, so the offset may run from -517 up to 0.
        /// </summary>
        internal int HorizontalScrollRange;

        /// <summary>
        /// Lowest vertical scroll offset, computed like HorizontalScrollRange from the client
        /// height, the horizontal bar height and the zoomed image height.
        /// </summary>
        internal int VerticalScrollRange;

        /// <summary>
        /// The displayed bitmap. Writes happen under ImageLockObject, so code that locks the same
        /// object sees the bitmap and _imageSize change together.
        /// </summary>
        private Bitmap _image;

        /// <summary>
        /// Thumbnail for the navigator, scaled by SetImageTracker so its longer side equals
        /// ImageTrackerSize.
        /// </summary>
        private Bitmap _imageTracker;

        /// <summary>
        /// Decorative frame drawn around the thumbnail, assembled from the Skin bitmaps in
        /// SetImageTracker. It is larger than the thumbnail by the top-left and bottom-right skin
        /// sizes.
        /// </summary>
        private Bitmap _imageTrackerSkin;

        private System.Drawing.Point mPuntoA; //Point A
        /// <summary>
        /// Client point of the most recent left press. Drag deltas are measured from it, and
        /// OnMouseUp compares it with the release point to detect a click without movement.
        /// </summary>
        private System.Drawing.Point _imageButtonDownPosition;
        /// <summary>
        /// Scroll offset saved when panning starts. ImageMove adds the mouse delta to it, so the
        /// image follows the pointer without drift.
        /// </summary>
        private System.Drawing.Point mPuntoX;

        private ContextMenuStrip mImageContextMenu;

        private ContextMenuStrip mImageTrackerContextMenu;
        /// <summary>
        /// Current zoom factor, where 1 draws one image pixel per client pixel. It is only written
        /// by the Zoom setter, which rounds it to ZoomSteps and clamps it to the zoom limits.
        /// </summary>
        private float mZoom = 1f;

        /// <summary>
        /// Granularity of zoom values. The Zoom setter rounds every request to a multiple of this.
        /// </summary>
        private float mZoomSteps = 0.02f;

        /// <summary>
        /// Client position of the image's top-left corner. It is zero or negative on an axis that
        /// scrolls, and a positive centring offset on an axis where the image fits.
        /// </summary>
        private Point mScrollOffset = new Point();

        // Variables scrolls
        private HScrollBar _hScrollBar = new HScrollBar();

        /// <summary>
        /// Vertical scroll bar. Like the horizontal one, it is a child control whose value changes
        /// are routed back into ScrollOffset.
        /// </summary>
        private VScrollBar _vScrollBar = new VScrollBar();

        private const int DEFAULT_IMAGE_TRACKER_SIZE = 150;

        /// <summary>
        /// Length in pixels of the thumbnail's longer side.
        /// </summary>
        private int _imageTrackerSize = DEFAULT_IMAGE_TRACKER_SIZE;

        /// <summary>
        /// Client position of the thumbnail's top-left corner. The skin frame is drawn outside it,
        /// shifted up and left by the size of the top-left skin piece.
        /// </summary>
        private Point _imageTrackerLocation = new Point(10, 10);

        /// <summary>
        /// Rectangle of the image, in image coordinates, that is currently shown. SetZoomBox fills
        /// it only at zoom 1 or above and leaves it empty otherwise.
        /// </summary>
        private Rectangle _visibleArea = new Rectangle();

        /// <summary>
        /// Client rectangle of the zoom box over the thumbnail, recomputed by SetZoomBox whenever
        /// the offset or the thumbnail position changes.
        /// </summary>
        private Rectangle _zoomBoxRect = new Rectangle();

        private bool _showImageTracker = true;

        //Border Color Zoom
        private Color _zoomBoxBorderColor = Color.White;

        private float _zoomBoxBorderWidth = 1f;

        // Border Color
        private Color _imageTrackerBorderColor = Color.White;

        /// <summary>
        /// Stored border width for the thumbnail. The painting code shown reads the transparency
        /// and the skin bitmaps, not this value.
        /// </summary>
        private float _imageTrackerBorderWidth = 2;

        // transparencia
        private float _imageTrackerTransparency = 0.8f;

        /// <summary>
        /// Fit mode that OnResize applies every time the control changes size.
        /// </summary>
        private FitTypes _fitOnResize = FitTypes.None;

        //Fit Al limite externo
        private bool _keepImageTrackerInBounds = true;

        /// <summary>
        /// When false, a left drag pans the image instead of selecting, and the cursor becomes a
        /// hand.
        /// </summary>
        private bool _allowSelection = true;

        /// <summary>
        /// Pen that draws the path still being dragged. The timer rebuilds it from _selectionBrush
        /// on every tick, so it alternates along with the outline.
        /// </summary>
        private Pen _selectionPen;

        private bool _allowComplexSelection = true;

        /// <summary>
        /// Tiled texture painted under the image when _isPixelFormatOK is true.
        /// </summary>
        private TextureBrush _textureBrush;

        /// <summary>
        /// Hatch brush for the selection outline. The timer swaps its two colours to animate the
        /// outline.
        /// </summary>
        private HatchBrush _selectionBrush;

        /// <summary>
        /// One-pixel band around the selection in client coordinates, not clipped to the image. Its
        /// bounds give the positions of the transform handles.
        /// </summary>
        private Region _selectionRegionPath;

        /// <summary>
        /// Path of the selection being drawn, in image coordinates. OnMouseUp merges it into the
        /// selection and then resets it.
        /// </summary>
        private GraphicsPath _lastSelection = new GraphicsPath();

        /// <summary>
        /// Committed selection in image coordinates. Changes made through the Selection setter also
        /// update the empty flag and raise SelectionChanged.
        /// </summary>
        private Region _selection = new Region();

        /// <summary>
        /// Toggled on each timer tick to choose which of the two hatch colour orders is used.
        /// </summary>
        private bool _state;

        private HatchStyle hatchStyle = HatchStyle.LargeCheckerBoard;

        /// <summary>
        /// Drives the outline animation, ticking every 200 ms.
        /// </summary>
        private Timer _timer = new Timer();

        /// <summary>
        /// Cached emptiness of the selection, so painting and hit tests do not need a Graphics to
        /// ask the region.
        /// </summary>
        private bool _isSelectionEmpty = true;

        private float _maximumZoom = 40;

        private float _minimumZoom = .1f;

        /// <summary>
        /// Scan rectangles of the selection clipped to the image, in image coordinates.
        /// OnSelectionChanged rebuilds them, and the cursor and press logic use them to hit-test
        /// the selection.
        /// </summary>
        private RectangleF[] _selectionRectangles = new RectangleF[0];

        /// <summary>
        /// Width-to-height ratio used by SelectionTypes.Ratio. A height of 50 with ratio 2 produces
        /// a width of 100.
        /// </summary>
        private float _selectionAspectRatio = 1;

        private Size _selectionFixedSize = new Size(100, 100);

        private bool _showPageMargins = true;

        /// <summary>
        /// Thickness of the page shadow in image pixels. It is multiplied by the zoom when the
        /// shadow bitmaps are built, and Fit reserves it as a margin.
        /// </summary>
        private int _pageShadowOffset = 20;

        private Color _pageBorderColor = Color.FromArgb(255,50,50,50);

        private Color _pageShadowColor = Color.FromArgb(50,0,0,0);

        private Pen _pgBorderPen;

        private Brush _pgShadowBrush;

        private float _pageBorderWidth = 1f;

        /// <summary>
        /// True when the image's pixel format is one of the cases listed in SetPixelFormatValidity.
        /// PaintImage then paints the texture grid beneath the image.
        /// </summary>
        private bool _isPixelFormatOK;

        /// <summary>
        /// Scroll offset divided by scroll range on each axis, so a zoom change can put the view
        /// back at the same relative position. An offset of -250 with a range of -500 gives 0.5.
        /// </summary>
        private PointF _scrollOffsetRatio=PointF.Empty;

        /// <summary>
        /// Every committed selection step as a path plus combine mode, in image coordinates.
        /// GetScaledSelection replays the list, and moves and stretches are applied to each path so
        /// it keeps matching _selection.
        /// </summary>
        private List<SelectionOperation> _history=new List<SelectionOperation>();

        /// <summary>
        /// Eight handle squares in client coordinates, ordered top-left, top, top-right, left,
        /// right, bottom-left, bottom, bottom-right. This order matches SelectionBoundingBoxes
        /// after None.
        /// </summary>
        private RectangleF[] _selectionControlPoints;

        /// <summary>
        /// Client bounds of the outline band, used to place the handles and to draw the dotted
        /// bounding box.
        /// </summary>
        private RectangleF _selectionRegionBounds;

        /// <summary>
        /// Bounds of the committed selection in image coordinates, refreshed in OnSelectionChanged.
        /// </summary>
        private RectangleF _lastSelectionRegionBounds;

        /// <summary>
        /// Side length of each handle square in pixels.
        /// </summary>
        private float _selectionHandleSize = 6;

        private bool _allowSelectionTransform=false;

        /// <summary>
        /// Client bounds of the selection at the moment a handle is pressed. SelectionTransform
        /// divides mouse deltas by its width and height to get scale ratios.
        /// </summary>
        private RectangleF _inicialSelectionControlBounds;

        /// <summary>
        /// Image-coordinate bounds of the selection at the moment a handle is pressed.
        /// SelectionTransform uses them to compute the translation that keeps the opposite edge
        /// fixed.
        /// </summary>
        private RectangleF _inicialSelectionRegionBounds;

        /// <summary>
        /// Copy of the selection taken when a handle is pressed. Every transform step starts from
        /// this copy, so successive mouse moves do not compound their scaling.
        /// </summary>
        private Region _originalSelectionRegion;

        /// <summary>
        /// Light colour for the handles and the dotted bounding box. It and the related brushes and
        /// pens are created on demand by InitialiseSelectionControlPoints.
        /// </summary>
        private Color _backColor1;

        private Color _backColor2;

        private SolidBrush _backBrush;

        private SolidBrush _foreBrush;

        private Pen _backPen;

        private Pen _forePen;

        /// <summary>
        /// Records that the handle brushes and pens exist, so they are created only the first time
        /// transforms are enabled.
        /// </summary>
        private bool selectionControlPointsAreInitialised;

        /// <summary>
        /// Outline band clipped to the image's client rectangle. The animated hatch is painted only
        /// here, so the ants never run over the background.
        /// </summary>
        private Region _selectionLineRegion;

        /// <summary>
        /// When true, only the four corner handles work and they scale both axes by the same
        /// factor.
        /// </summary>
        private bool _relativeSelectionTransform = false;

        private bool _drawSelection = true;

        private bool _allowDraggingOutside = false;

        /// <summary>
        /// Shadow strip drawn under the bottom edge of the page: as wide as the zoomed image plus
        /// the shadow, and as tall as the shadow.
        /// </summary>
        private Bitmap _pgShadowVertical;

        /// <summary>
        /// Shadow strip drawn along the right edge of the page: as wide as the shadow, and as tall
        /// as the zoomed image.
        /// </summary>
        private Bitmap _pgShadowHorizontal;

        /// <summary>
        /// Shared lock taken around every read and write of the bitmap. It is exposed through
        /// ImageLockObject so outside code can coordinate with painting.
        /// </summary>
        private object _imageLockObject = new object();

        /// <summary>
        /// Image size cached when the bitmap is assigned or UpdateImage runs, so layout code does
        /// not touch the bitmap itself.
        /// </summary>
        private Size _imageSize = Size.Empty;

        private BackgroundTypes _backgroundType = BackgroundTypes.Reflected;

        private Color _backgroundColor1 = Color.White;

        private Color _backgroundColor2 = Color.LightGray;

        private float _backgroundAngle = 90;

        /// <summary>
        /// Brush rebuilt by SetBackgroundBrush whenever the background type, colours, angle or
        /// control size changes.
        /// </summary>
        private Brush _backgroundBrush;

        /// <summary>
        /// Only gates mouse-wheel zooming. Setting ZoomEnabled also resets the zoom to 1.
        /// </summary>
        private bool zoomEnabled = true;

        private bool _allowScrollBars = true;

        /// <summary>
        /// Scale of the transform being dragged. OnMouseUp applies it to every history path.
        /// </summary>
        private SizeF _scaleFactor;

        /// <summary>
        /// Translation that goes with _scaleFactor. It is applied after the scale when the
        /// transform is committed.
        /// </summary>
        private PointF _offsetFactor;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public AdvancedPictureBox()
        {
            // The control paints every pixel itself and does not erase its background (Opaque).
            // Double buffering then keeps the many overlapping draws from flickering.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Scroll bar changes flow back into ScrollOffset. Their Minimum is later set to the
            // negative scroll range, with Maximum left at 0.
            _hScrollBar.ValueChanged += HScrollBar_ValueChanged;
            _hScrollBar.Maximum = 0;
            _hScrollBar.Visible = false;

            _vScrollBar.ValueChanged += VScrollBar_ValueChanged;
            _vScrollBar.Maximum = 0;
            _vScrollBar.Visible = false;

            // Places the bars at the edges before they are added as child controls.
            FitScrollBars();

            Controls.Add(_hScrollBar);
            Controls.Add(_vScrollBar);

            // Creates the brushes, pens and empty regions that SetSelectionDrawing and painting
            // rely on.
            SetObjects();

            // Starts with an empty selection rather than the infinite region that new Region()
            // produces.
            Selection.MakeEmpty();
            SetSelectionDrawing();

            // TIMER PARA LA LINEA DE CARGA SELECCION VALUES EXTREMOS
            _timer.Interval = 200;
            // Each tick, while a selection exists and the control is visible, swaps the hatch
            // colours and repaints only the outline band, which animates the outline without
            // invalidating the whole control.
            _timer.Tick += (e,f) =>
                               {
                                   if (!IsSelectionEmpty&&Visible)
                                   {
                                       _state = !_state;
                                       if (_state)
                                       {
                                           _selectionBrush = new HatchBrush(hatchStyle, Color.Black, Color.White);
                                       }
                                       else
                                       {
                                           _selectionBrush = new HatchBrush(hatchStyle, Color.White, Color.Black);
                                       }
                                       _selectionPen= new Pen(_selectionBrush);
                                       UpdateSelectionMarching();
                                   }
                               };
            // The timer runs from construction. AnimateSelection turns it on or off.
            _timer.Start();
        }

        #region Properties

        /// <summary>
        /// Specifies the aspecto ratio to be preserved during Image selection. Values greater than 0 enable the aspect ratio
        /// </summary>
        [System.ComponentModel.DefaultValue(1f)]
        public float SelectionAspectRatio
        {
            get
            {
                return _selectionAspectRatio;
            }
            set
            {
                // Zero or negative ratios fall back to 1, a square selection.
                if (value > 0)
                {
                    _selectionAspectRatio = value;
                }
                else
                {
                    _selectionAspectRatio = 1;
                }
            }
        }

        /// <summary>
        /// Specifies the fixed size of Image selection. You can also specify a fixed aspect ratio in the editor e.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Size), "100,100")]
        public Size SelectionFixedSize
        {
            get
            {
                return _selectionFixedSize;
            }
            set
            {
                // Size.Empty falls back to 100 by 100.
                if (value != Size.Empty)
                {
                    _selectionFixedSize = value;
                }
                else
                {
                    _selectionFixedSize = new Size(100, 100);
                }
            }
        }

        /// <summary>
        /// Gets/sets a <see cref="SelectionTypes"/> value specifying the type of Image selection.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(SelectionTypes), "Normal")]
        public SelectionTypes SelectionType { get; set; }

        /// <summary>
        /// Gets/sets the <see cref="SelectionShapes"/> type for selections on the image.
        /// </summary>
        /// <value>Enumeration value of type <see cref="SelectionShapes"/></value>
        [System.ComponentModel.DefaultValue(typeof(SelectionShapes), "Rectangle")]
        public SelectionShapes SelectionShape { get; set; }

        /// <summary>
        /// Specifies whether to limit the selection region to the the bounds of the image or not
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool LimitSelectionToBounds { get; set; }

        /// <summary>
        /// Gets/Sets the zoom of the <see cref="Image"/> control.
        /// Value must be greater than 0.
        /// Ex: 1.0 = normal, .50 = half the normal size, etc.
        /// </summary>
        [System.ComponentModel.DefaultValue(1f)]
        public override float Zoom
        {
            get
            {
                return mZoom;
            }
            set
            {
                // A zoom change during a handle drag would change the client-to-image scale in the
                // middle of the transform, so the request is dropped.
                if (IsSelectionTransforming)
                {
                    return;
                }

                // Rounds to the nearest multiple of ZoomSteps, then clamps to MinimumZoom and
                // MaximumZoom. Example: 0.537 with step 0.02 gives 26.85, which rounds to 27, so
                // the zoom becomes 0.54.
                float newZoomValue =
                    (float)(Math.Max(Math.Min((float)Math.Round((value / mZoomSteps)) * mZoomSteps, MaximumZoom), MinimumZoom));
                // Compared before the new value is stored, so only a real change rebuilds the
                // resampled image and raises ZoomChanged.
                bool isZoomChanged = mZoom != newZoomValue;
                mZoom = newZoomValue;

                if (_image != null)
                {
                    // If the zoomed image would be under one pixel on either axis, the new zoom is
                    // stored, but scroll ranges, offsets, the outline and the shadows are not
                    // recomputed.
                    if (mZoom * ImageSize.Width < 1f || mZoom * ImageSize.Height < 1f)
                    {
                        return;
                    }
                }
                // Clamps against the backing fields as well as the properties used in the rounding
                // step above.
                if (mZoom > _maximumZoom) 
                    mZoom = _maximumZoom;
                if (mZoom < _minimumZoom)
                    mZoom = _minimumZoom;

                if (Image != null)
                {
                    // Scroll ranges must be computed before ScrollOffset is assigned, because that
                    // setter clamps against them.
                    HorizontalScrollRange = -GetImageSize().Width + ClientRectangle.Width
                                        - (AllowScrollBars ? SystemInformation.VerticalScrollBarWidth : 0);

                    VerticalScrollRange = -GetImageSize().Height + ClientRectangle.Height
                                        - (AllowScrollBars ? SystemInformation.HorizontalScrollBarHeight : 0);
                    // A scrollable image goes back to its previous relative position from
                    // _scrollOffsetRatio. Otherwise it starts at half the range, and the
                    // ScrollOffset setter centres any axis that fits.
                    if (IsImageScrollable())
                    {
                        ScrollOffset = new Point(
                            (int)Math.Round(HorizontalScrollRange * _scrollOffsetRatio.X),
                            (int)Math.Round(VerticalScrollRange * _scrollOffsetRatio.Y));
                    }
                    else
                    {
                        ScrollOffset = new Point((int)(HorizontalScrollRange * 0.5f), (int)(VerticalScrollRange * 0.5f));
                    }
                }

                // The outline and the shadow bitmaps are in client pixels, so they are rebuilt for
                // the new zoom.
                SetSelectionDrawing();
                SetPageShadowImages();

                if (isZoomChanged)
                {
                    SetResampledImage();
                    OnZoomChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Zoomed image size, truncated to whole pixels. A 333-pixel width at zoom 0.5 gives 166.
        /// </summary>
        Size GetImageSize()
        {
            return new Size((int)(ImageSize.Width * Zoom), (int)(ImageSize.Height * Zoom));
        }
        bool IsImageScrollable()
        {
            // True when either axis needs scrolling. The mouse handlers use it to decide whether
            // panning or the zoom box can move anything.
            return HasVScrollbar() || HasHScrollbar();
        }
        bool HasVScrollbar()
        {
            // Returns whether the zoomed width exceeds the client width, less the vertical bar
            // width when the image is also taller than the client. The ScrollOffset setter uses
            // this result to govern the horizontal axis.
            int scrollBarWidth = GetImageSize().Height > ClientRectangle.Height && AllowScrollBars ? SystemInformation.VerticalScrollBarWidth : 0;
            return GetImageSize().Width > ClientRectangle.Width - scrollBarWidth;
        }
        bool HasHScrollbar()
        {
            // Mirror of HasVScrollbar for height. It decides whether the vertical offset is
            // clamped and the vertical bar is shown.
            int scrollBarHeight = GetImageSize().Width > ClientRectangle.Width && AllowScrollBars ? SystemInformation.HorizontalScrollBarHeight : 0;
            return GetImageSize().Height > ClientRectangle.Height - scrollBarHeight;
        }
        /// <summary>
        /// Sets the zoom steps ratio of the control.
        /// This dictates how changes will be rounded, and how a zoom will change over time.
        /// Valid values are 0.01 to 1.0
        /// </summary>
        /// <value>Ratio between 0.01 (1%) and 1.0 (100%)</value>
        [System.ComponentModel.DefaultValue(0.02f)]
        public override float ZoomSteps
        {
            get
            {
                return mZoomSteps;
            }
            set
            {
                // Assigning the current zoom again rounds it to the new step.
                if (mZoomSteps != value)
                {
                    mZoomSteps = value;
                    Zoom = mZoom; //update the zoom value
                }
            }
        }

        /// <summary>
        /// Sets/Gets the current <see cref="Image" />.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public Bitmap Image
        {
            get
            {
                return _image;
            }
            set
            {
                // Compares by reference, so assigning the same bitmap skips the refresh below but
                // still invalidates. Call UpdateImage after changing the pixels of the current
                // bitmap.
                if (_image != value)
                {
                    // The bitmap and its cached size change inside one lock, so code that holds
                    // ImageLockObject never sees them out of step.
                    lock (ImageLockObject)
                    {
                        _image = value;
                        if (_image != null)
                        {
                            _imageSize = _image.Size;
                        }
                        else
                            _imageSize = Size.Empty;
                    }

                    // Order matters: the thumbnail is rebuilt first, then reassigning Zoom
                    // recomputes ranges and offsets for the new size, and the pixel-format flag
                    // and resampled copy follow.
                    SetImageTracker();
                    Zoom = Zoom;
                    SetPixelFormatValidity(_image);
                    SetResampledImage();
                    OnImageChanged(this, EventArgs.Empty);
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Sets/Gets the visible offset of the current <see cref="Image" />.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Point), "0,0")]
        public Point ScrollOffset
        {
            get
            {
                return mScrollOffset;
            }
            set
            {
                // Compared with the requested value, before clamping, to decide whether
                // ScrollOffsetChanged fires.
                bool changed = mScrollOffset != value;
                mScrollOffset = value;

                if (Image != null)
                {
                    if (HasVScrollbar())
                    {
                        _hScrollBar.Visible = (AllowScrollBars);
                        // On a scrolling axis the offset is clamped to the range, between
                        // HorizontalScrollRange and 0.
                        if (mScrollOffset.X >= 0) mScrollOffset.X = 0;
                        if (mScrollOffset.X <= HorizontalScrollRange) mScrollOffset.X = HorizontalScrollRange;
                        _hScrollBar.Minimum = HorizontalScrollRange;
                        // The bar value is range minus offset, so offset 0 maps to the bar's
                        // minimum. The ValueChanged handler inverts this, so the call it triggers
                        // recomputes the same offset.
                        _hScrollBar.Value = HorizontalScrollRange - mScrollOffset.X;
                    }
                    else
                    {
                        // When the image fits horizontally it is centred: client 500 and zoomed
                        // width 300 give an offset of 100.
                        mScrollOffset.X = (ClientRectangle.Width - GetImageSize().Width) / 2;
                        _hScrollBar.Visible = false;
                    }

                    if (HasHScrollbar())
                    {

                        _vScrollBar.Visible = (AllowScrollBars);
                        if (mScrollOffset.Y >= 0) mScrollOffset.Y = 0;
                        if (mScrollOffset.Y <= VerticalScrollRange) mScrollOffset.Y = VerticalScrollRange;
                        _vScrollBar.Minimum = VerticalScrollRange;
                        _vScrollBar.Value = VerticalScrollRange - mScrollOffset.Y;

                    }
                    else
                    {
                        // When the image fits vertically it is centred the same way, and the
                        // vertical bar is hidden.
                        mScrollOffset.Y = (ClientRectangle.Height - GetImageSize().Height) / 2;
                        _vScrollBar.Visible = false;
                    }

                    // Remembers the position as a fraction of the range, so the Zoom setter can
                    // restore it at another zoom level.
                    _scrollOffsetRatio = new PointF((float)mScrollOffset.X / HorizontalScrollRange,
                                                   (float)mScrollOffset.Y / VerticalScrollRange);
                    // The selection outline and the zoom box both depend on the offset, so they
                    // are refreshed before repainting.
                    SetSelectionDrawing();
                    SetZoomBox();
                    this.Invalidate();
                }
                // Fires only if the requested value differed from the previous one, even when
                // clamping produced the same final offset.
                if (changed)
                {
                    OnScrollOffsetChanged(this, EventArgs.Empty);
                }

            }
        }

        /// <summary>
        /// Determines whether showing the <see cref="Image" />'s Scrollbars or not..
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowScrollBars
        {
            get
            {
                return _allowScrollBars;
            }
            set
            {
                _allowScrollBars = value;
            }
        }

        /// <summary>
        /// Determines whether a image tracker is shown or not within <see cref="Image" /> control.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowImageTracker
        {
            get
            {
                return _showImageTracker;
            }
            set
            {
                _showImageTracker = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets/sets the color of the zoom box border.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), "White")]
        public Color ZoomBoxBorderColor
        {
            get
            {
                return _zoomBoxBorderColor;
            }
            set
            {
                _zoomBoxBorderColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets/sets the width of the zoom box border.
        /// </summary>
        [System.ComponentModel.DefaultValue(1f)]
        public float ZoomBoxBorderWidth
        {
            get
            {
                return _zoomBoxBorderWidth;
            }
            set
            {
                _zoomBoxBorderWidth = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets a <see cref="Rectangle" /> representing the currently visible area
        /// in image coordinates.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public Rectangle VisibleArea
        {
            get
            {
                return _visibleArea;
            }
        }

        /// <summary>
        /// Gets a <see cref="PointF" /> representing the current offset of the visible area
        /// in normalized values (values between 0 and 1).
        /// </summary>
        public PointF ZoomOffset
        {
            get
            {
                return _scrollOffsetRatio;
            }
        }

        public bool ZoomEnabled
        {
            get { return zoomEnabled; }
            // Any assignment, true or false, resets the zoom to 1 before the flag is stored.
            set { Zoom = 1; 
                zoomEnabled=value;}
        }
      

        /// <summary>
        /// Gets/sets the color of the Image Tracker border.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), "White")]
        public Color ImageTrackerBorderColor
        {
            get
            {
                return _imageTrackerBorderColor;
            }
            set
            {
                _imageTrackerBorderColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets/sets the width of the Image Tracker border.
        /// </summary>
        [System.ComponentModel.DefaultValue(2f)]
        public float ImageTrackerBorderWidth
        {
            get
            {
                return _imageTrackerBorderWidth;
            }
            set
            {
                _imageTrackerBorderWidth = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets/sets the trasparency of the Image Tracker .
        /// Valid values are 0 to 1
        /// </summary>
        [System.ComponentModel.DefaultValue(0.8f)]
        public float ImageTrackerTransparency
        {
            get
            {
                return _imageTrackerTransparency;
            }
            set
            {
                // Values outside 0 to 1 are ignored and leave the previous transparency in place.
                if (value >= 0 && value <= 1)
                {
                    _imageTrackerTransparency = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets/sets the Image Tracker location in the client area.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Point), "10,10")]
        public Point ImageTrackerLocation
        {
            get
            {
                return _imageTrackerLocation;
            }
            set
            {
                _imageTrackerLocation = value;

                // Clamping needs the thumbnail, which exists only once an image is set. Without an
                // image the value is stored unchecked.
                if (Image != null)
                {
                    if (KeepImageTrackerInBounds)
                    {
                        // Keeps the thumbnail plus the right-hand skin piece left of the vertical
                        // bar. If it would overflow, it is pulled back so the frame's right edge
                        // meets the bar.
                        if (_imageTrackerLocation.X + _imageTracker.Width + Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_R.Width > ClientRectangle.Width -
                            (AllowScrollBars ? SystemInformation.VerticalScrollBarWidth : 0))
                        {
                            _imageTrackerLocation.X =
                                ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth
                                - _imageTracker.Width - Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_R.Width;
                        }

                        // Same vertical check, using the bottom skin piece and the horizontal bar
                        // height.
                        if (_imageTrackerLocation.Y + _imageTracker.Height + Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_B.Height >
                            ClientRectangle.Height - (AllowScrollBars ? SystemInformation.HorizontalScrollBarHeight : 0))
                        {
                            _imageTrackerLocation.Y = ClientRectangle.Height -
                                                      SystemInformation.HorizontalScrollBarHeight - _imageTracker.Height
                                                      - Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_B.Height;
                        }



                        // Left and top limits are applied last, so they win when the client area
                        // is too small for the whole frame: at least the top-left frame stays
                        // visible.
                        if (_imageTrackerLocation.X < Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_L.Width)
                            _imageTrackerLocation.X = Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_L.Width;
                        if (_imageTrackerLocation.Y < Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_T.Height)
                            _imageTrackerLocation.Y = Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_T.Height;
                    }

                    // The zoom box is drawn relative to the thumbnail, so it moves with it.
                    SetZoomBox();
                    this.Invalidate();
                }
            }
        }


        /// <summary>
        /// Gets/sets the automatic fitting of the <see cref="Image" />
        /// when the control gets resized.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(FitTypes), "None")]
        public FitTypes FitOnResize
        {
            get
            {
                return _fitOnResize;
            }
            set
            {
                _fitOnResize = value;
                // Calls OnResize straight away, so the new fit mode takes effect without waiting
                // for a real resize.
                OnResize(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets/sets if the image tracker is auto-confined to the visible bounds of
        /// the <see cref="Image" />.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool KeepImageTrackerInBounds
        {
            get
            {
                return _keepImageTrackerInBounds;
            }
            set
            {
                _keepImageTrackerInBounds = value;
                // Assigning the location to itself re-runs the clamp under the new setting.
                ImageTrackerLocation = ImageTrackerLocation;
            }
        }

        /// <summary>
        /// Gets/sets the shortest size of the Image Tracker.
        /// </summary>
        [System.ComponentModel.DefaultValue(DEFAULT_IMAGE_TRACKER_SIZE)]
        public int ImageTrackerSize
        {
            get
            {
                return _imageTrackerSize;
            }
            set
            {
                _imageTrackerSize = value;
                // The zoom box scales with the thumbnail, so it is recomputed after the thumbnail
                // is rebuilt.
                SetImageTracker();
                SetZoomBox();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets/sets the <see cref="ContextMenuStrip"/> object containing commands relative to the <see cref="Image" />.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public ContextMenuStrip ImageContextMenu
        {
            get
            {
                return mImageContextMenu;
            }
            set
            {
                mImageContextMenu = value;
            }
        }

        /// <summary>
        /// Gets/sets the <see cref="ContextMenuStrip"/> object contains commands relative to the <see cref="Image"/> tracker.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public ContextMenuStrip ImageTrackerContextMenu
        {
            get
            {
                return mImageTrackerContextMenu;
            }
            set
            {
                mImageTrackerContextMenu = value;
            }
        }

        /// <summary>
        /// This property has been hidden to hide the Control.ContextMenuStrip and avoid collisions with ImageContextMenu
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never),
         System.ComponentModel.Browsable(false)]
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                // Always null: menus are shown from ImageContextMenu and ImageTrackerContextMenu
                // in OnMouseUp, based on where the click lands.
                return null;
            }
            set
            {
                // Any assigned strip is discarded, so the base control never opens a menu of its
                // own.
                base.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// This property has been hidden to hide the Control.ContextMenuStrip and avoid collisions with ImageContextMenu
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never),
         System.ComponentModel.Browsable(false)]
        public override ContextMenu ContextMenu
        {
            get
            {
                // Legacy context menus are suppressed the same way as ContextMenuStrip.
                return null;
            }
            set
            {
                base.ContextMenu = null;
            }
        }

        /// <summary>
        /// Determines if it is possible to select image parts by dragging with mouse.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowSelection
        {
            get
            {
                return _allowSelection;
            }
            set
            {
                _allowSelection = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected portion of this <see cref="Image" /> control.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Region Selection
        {
            get
            {
                return _selection;
            }
            set
            {
                // Compares by reference, so changing the current region in place and assigning it
                // back does nothing.
                if (value!=_selection)
                {
                    _selection = value;
                    // Region.IsInfinite and IsEmpty need a Graphics. new Region() is infinite, so
                    // assigning one, as Deselect does, ends as an empty selection.
                    Graphics gr = CreateGraphics();
                    if (_selection.IsInfinite(gr) || _selection.IsEmpty(gr))
                    {
                        if (_selection!=null) _selection.MakeEmpty();
                        _isSelectionEmpty = true;
                    }
                    else
                    {
                        _isSelectionEmpty = false;
                    }
                    gr.Dispose();
                    gr = null;
                    // The outline is rebuilt before SelectionChanged, so handlers that read the
                    // handle positions see the new region.
                    SetSelectionDrawing();

                    OnSelectionChanged(this, EventArgs.Empty);
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines if it is possible to combine image selections.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowComplexSelection
        {
            get
            {
                return _allowComplexSelection;
            }
            set
            {
                _allowComplexSelection = value;
            }
        }

        /// <summary>
        /// Gets/sets the selection <see cref="Pen"/>.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Pen SelectionPen
        {
            get
            {
                return _selectionPen;
            }
            set
            {
                _selectionPen = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets/sets the selection <see cref="HatchBrush"/>.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public HatchBrush SelectionBrush
        {
            get
            {
                return _selectionBrush;
            }
            set
            {
                _selectionBrush = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Determines whether the selection marching ants will be animated or not.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AnimateSelection
        {
            get
            {
                // Reports and switches the outline timer directly.
                return _timer.Enabled;
            }
            set
            {
                _timer.Enabled = value;
            }
        }

        /// <summary>
        /// Determines if selection is empty.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsSelectionEmpty { get { return _isSelectionEmpty; } }

        /// <summary>
        /// Gets/sets the maximum zoom level for this <see cref="Image" /> control.
        /// </summary>
        [System.ComponentModel.DefaultValue(40f)]
        public override float MaximumZoom
        {
            get
            {
                return _maximumZoom;
            }
            set
            {
                _maximumZoom = value;
                // Reassigning the zoom clamps it to the new maximum at once.
                Zoom = Zoom;
            }
        }

        /// <summary>
        /// Gets/sets the minimum zoom level for this <see cref="Image" /> control.
        /// </summary>
        [System.ComponentModel.DefaultValue(.1f)]
        public override float MinimumZoom
        {
            get
            {
                return _minimumZoom;
            }
            set
            {
                // Only stored. The new minimum takes effect at the next zoom assignment.
                _minimumZoom = value;
            }
        }

        /// <summary>
        /// Gets/sets the <see cref="Cursor" /> of this <see cref="Image" />
        /// control.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(CustomCursors), "Default")]
        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }

        /// <summary>
        /// Enables or disables the drawing of document page borders.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowPageMargins
        {
            get
            {
                return _showPageMargins;
            }
            set
            {
                _showPageMargins = value;
                // Shadow bitmaps are rebuilt, or left alone when margins are turned off.
                // PaintImage checks ShowPageMargins before drawing them either way.
                SetPageShadowImages();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets/sets the size of the page borders' shadows.
        /// </summary>
        [System.ComponentModel.DefaultValue(20)]
        public int PageShadowOffset
        {
            get
            {
                return _pageShadowOffset;
            }
            set
            {
                _pageShadowOffset = value;
                // The shadow thickness is baked into the bitmaps, so they are rebuilt.
                SetPageShadowImages();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets/sets the page color.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), "255, 50, 50, 50")]
        public Color PageBorderColor
        {
            get
            {
                return _pageBorderColor;
            }
            set
            {
                if (_pageBorderColor != value)
                {
                    _pageBorderColor = value;
                    // Border and shadow objects are recreated only when the value actually
                    // changes.
                    SetPageDrawing();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets/sets the page border width.
        /// </summary>
        [System.ComponentModel.DefaultValue(1f)]
        public float PageBorderWidth
        {
            get
            {
                return _pageBorderWidth;
            }
            set
            {
                if (_pageBorderWidth != value)
                {
                    _pageBorderWidth = value;
                    SetPageDrawing();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets/sets the page shadow color.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), "50, 0, 0, 0")]
        public Color PageShadowColor
        {
            get
            {
                return _pageShadowColor;
            }
            set
            {
                if (_pageShadowColor != value)
                {
                    _pageShadowColor = value;
                    SetPageDrawing();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Enables or disables selection transformation using selection bounding box.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool AllowSelectionTransform
        {
            get
            {
                return _allowSelectionTransform;
            }
            set
            {
                if (_allowSelectionTransform != value)
                {
                    _allowSelectionTransform = value;

                    if (value)
                    {
                        // The handle brushes and pens are created the first time transforms are
                        // enabled, then the handles are positioned around the current outline.
                        if (!selectionControlPointsAreInitialised)
                            InitialiseSelectionControlPoints();

                        UpdateSelectionControlPointLocation();
                    }
                    this.Invalidate();
                    OnAllowSelectionTransformChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Enables or disables relative selection transformation using selection bounding box.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool RelativeSelectionTransform
        {
            get
            {
                return _relativeSelectionTransform;
            }
            set
            {
                if (_relativeSelectionTransform != value)
                {
                    // Changes which handles are drawn and how they scale. SelectionTransform reads
                    // it on every move.
                    _relativeSelectionTransform = value;
                    
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Enables or disables drawing of selection.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool DrawSelection
        {
            get
            {
                return _drawSelection;
            }
            set
            {
                if (_drawSelection != value)
                {
                    _drawSelection = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Enables or disables image dragging outside of <see cref="Image" /> control.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool AllowDraggingOutside
        {
            get
            {
                return _allowDraggingOutside;
            }
            set
            {
                if (_allowDraggingOutside != value)
                {
                    // Read while panning: leaving the client area then starts a drag-and-drop of
                    // the image.
                    _allowDraggingOutside = value;
                }
            }
        }

        /// <summary>
        /// Gets/sets the type of background brush.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(BackgroundTypes), "Reflected")]
        public BackgroundTypes BackgroundType
        {
            get
            {
                return _backgroundType;
            }
            set
            {
                if (_backgroundType != value)
                {
                    _backgroundType = value;
                    // Background settings rebuild the brush, since gradient brushes bake in their
                    // colours and bounds.
                    SetBackgroundBrush();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets/sets the background first color.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), "White")]
        public Color BackgroundColor1
        {
            get
            {
                return _backgroundColor1;
            }
            set
            {
                if (_backgroundColor1 != value)
                {
                    _backgroundColor1 = value;
                    SetBackgroundBrush();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets/sets the background second color.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), "LightGray")]
        public Color BackgroundColor2
        {
            get
            {
                return _backgroundColor2;
            }
            set
            {
                if (_backgroundColor2 != value)
                {
                    _backgroundColor2 = value;
                    SetBackgroundBrush();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets/sets the background gradient angle
        /// </summary>
        [System.ComponentModel.DefaultValue(90f)]
        public float BackgroundAngle
        {
            get
            {
                return _backgroundAngle;
            }
            set
            {
                if (_backgroundAngle != value)
                {
                    _backgroundAngle = value;
                    SetBackgroundBrush();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="GraphicsPath"/> containing coordinates of last completed selection.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public GraphicsPath LastSelection
        {
            get
            {
                // Holds points only while a new selection is being dragged. OnMouseUp resets it
                // after merging.
                return _lastSelection;
            }
        }

        /// <summary>
        /// Gets a <see cref="Rectangle"/> containing bounds of whole selection regardless of number of rectangles in region.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Rectangle SelectionBounds
        {
            get
            {
                // Unions all scan rectangles, then truncates to integers. {0,0,10,5} and
                // {0,5,20,5} give {0,0,20,10}. An empty selection gives Rectangle.Empty.
                RectangleF[] rects = SelectionRectangles;
                if (rects.Length > 0)
                {
                    RectangleF result = rects[0];
                    for (int i = 1; i < rects.Length; i++)
                    {
                        result = RectangleF.Union(result, rects[i]);
                    }
                    Rectangle res = new Rectangle((int)result.X, (int)result.Y, (int)result.Width, (int)result.Height);
                    return res;
                }
                else
                {
                    return Rectangle.Empty;
                }
            }
        }

        /// <summary>
        /// Gets an array of <see cref="RectangleF"/> containing rectangles that form <see cref="Selection"/> in image coordinates.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public RectangleF[] SelectionRectangles
        {
            get
            {
                // Rebuilt by OnSelectionChanged. It is an empty array when there is no selection
                // and null after the control is disposed.
                return _selectionRectangles;
            }
        }

        /// <summary>
        /// Gets an object which can be saved and used by external classes to avoid race conditions
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public object ImageLockObject
        {
            get
            {
                // Lock this object around any access to the bitmap from another thread, because
                // painting and resampling lock it too.
                return _imageLockObject;
            }
        }

        /// <summary>
        /// Gets the size of current image
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Size ImageSize
        {
            get
            {
                return _imageSize;
            }
        }

        /// <summary>
        /// Gets the current bounding rectangle of the current image after transformations
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Rectangle CurrentImageBounds
        {
            get
            {
                // Position is the scroll offset, and size is the image size times the zoom,
                // truncated.
                return new Rectangle(ScrollOffset.X, ScrollOffset.Y, (int)(ImageSize.Width * Zoom),
                    (int)(ImageSize.Height * Zoom));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Recreates the page border pen and page shadow brush
        /// </summary>
        private void SetPageDrawing()
        {
            // Called whenever the page border colour, border width or shadow colour changes, so
            // painting uses the new values.
            _pgBorderPen = new Pen(_pageBorderColor, _pageBorderWidth);
            _pgShadowBrush = new SolidBrush(_pageShadowColor);
        }

        /// <summary>
        /// Initialises the drawing objects used by the control: selection brush and pen,
        /// selection regions, transparency grid brush and page drawing objects.
        /// </summary>
        private void SetObjects()
        {
            // The hatch starts black-on-white, matching one of the two colour orders the timer
            // alternates between.
            _selectionBrush = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.Black, Color.White);
            _selectionPen = new Pen(_selectionBrush);

            // Both outline regions start empty, so painting before the first selection fills
            // nothing.
            _selectionRegionPath = new Region();
            _selectionRegionPath.MakeEmpty();

            _selectionLineRegion = new Region();
            _selectionLineRegion.MakeEmpty();

            // Texture tiled beneath the image when SetPixelFormatValidity sets _isPixelFormatOK.
            _textureBrush = new TextureBrush(IconLibrary.dr());

            _pgBorderPen = new Pen(_pageBorderColor,_pageBorderWidth);
            _pgShadowBrush = new SolidBrush(_pageShadowColor);
        }

        private void InitialiseSelectionControlPoints()
        {
            // PaintSelection draws the handles and box twice, first in translucent black shifted
            // one pixel, then in white, so they stay visible on light or dark images.
            _backColor1 = Color.White;
            _backColor2 = Color.FromArgb(150, Color.Black);
            _backBrush = new SolidBrush(_backColor1);
            _foreBrush = new SolidBrush(_backColor2);
            _backPen = new Pen(_backColor1, 1);
            _backPen.DashStyle = DashStyle.Dot;
            _forePen = new Pen(_backColor2, 1);
            _forePen.DashStyle = DashStyle.Dot;
            selectionControlPointsAreInitialised = true;
        }

        /// <summary>
        /// Update selection marching ants
        /// </summary>
        private void UpdateSelectionMarching()
        {
            // Paints the band straight onto the control outside OnPaint. This is how the timer
            // animates the outline without a full invalidate.
            using (Graphics gr = this.CreateGraphics())
            {
                if (DrawSelection)
                {
                    gr.FillRegion(_selectionBrush, _selectionLineRegion);
                }
            }
        }

        /// <summary>
        /// Rebuilds the outline regions of the selection in client coordinates
        /// </summary>
        private void SetSelectionDrawing()
        {
            // Without an image there is no client mapping, so the old outline is kept as it is.
            if (Image != null)
            {
                if (IsSelectionEmpty)
                {
                    _selectionRegionPath.MakeEmpty();
                    _selectionLineRegion.MakeEmpty();
                    return;
                }

                // Works on a copy scaled by the zoom and moved to the image's client origin plus
                // any drag offset, leaving the image-coordinate selection untouched.
                Region region = Selection.Clone();
                Point origin = ImageToScreen(new Point());
                Matrix matrix = new Matrix();
                matrix.Scale(Zoom, Zoom);
                region.Transform(matrix);
                region.Translate(origin.X + SelectionOffset.X, origin.Y + SelectionOffset.Y);

                // Each side band is the region shifted by one pixel minus the region itself. Left
                // and top are shifted back so they fall on the region's own first column and row.
                // Right and bottom stay just outside. For columns 10 to 19, the left band is
                // column 10 and the right band is column 20, matching how DrawRectangle strokes a
                // 10-pixel-wide box.
                Region left = region.Clone();
                left.Translate(-1, 0);
                left.Exclude(region);
                left.Translate(1, 0);

                Region right = region.Clone();
                right.Translate(1, 0);
                right.Exclude(region);

                Region top = region.Clone();
                top.Translate(0, -1);
                top.Exclude(region);
                top.Translate(0, 1);

                Region bottom = region.Clone();
                bottom.Translate(0, 1);
                bottom.Exclude(region);

                left.Union(right);
                left.Union(top);
                left.Union(bottom);

                _selectionRegionPath = left;
                _selectionLineRegion = left.Clone();
                // Only the animated band is clipped to the image. The unclipped copy keeps the
                // full bounds for handle placement.
                _selectionLineRegion.Intersect(ImageToScreen(new Rectangle(0, 0, ImageSize.Width, ImageSize.Height)));

                region.Dispose();
                matrix.Dispose();
                right.Dispose();
                top.Dispose();
                bottom.Dispose();

                // Handles follow every outline rebuild, including during moves and transforms.
                UpdateSelectionControlPointLocation();
            }
        }

        /// <summary>
        /// Updates positions of control points in selection bounding box
        /// </summary>
        private void UpdateSelectionControlPointLocation()
        {
            // Handle squares are only needed while transforms are allowed.
            if (!AllowSelectionTransform) return;

            using (Graphics g = this.CreateGraphics())
            {
                _selectionRegionBounds = _selectionRegionPath.GetBounds(g);

                float halfHandleSize = _selectionHandleSize / 2;
                // Squares centred on the corners and edge midpoints of the outline bounds. For
                // bounds 100,50,200x100 with size 6, the first is 97,47,6,6. The order must match
                // SelectionBoundingBoxes after None.
                _selectionControlPoints = new RectangleF[]
                {
                    new RectangleF(_selectionRegionBounds.Left-halfHandleSize , _selectionRegionBounds.Top-halfHandleSize , _selectionHandleSize, _selectionHandleSize),
                    new RectangleF(_selectionRegionBounds.Left+_selectionRegionBounds.Width/2-halfHandleSize , _selectionRegionBounds.Top-halfHandleSize , _selectionHandleSize, _selectionHandleSize),
                    new RectangleF(_selectionRegionBounds.Right-halfHandleSize, _selectionRegionBounds.Top-halfHandleSize, _selectionHandleSize, _selectionHandleSize),
                    new RectangleF(_selectionRegionBounds.Left-halfHandleSize, _selectionRegionBounds.Top+_selectionRegionBounds.Height/2-halfHandleSize, _selectionHandleSize, _selectionHandleSize),
                    new RectangleF(_selectionRegionBounds.Right-halfHandleSize, _selectionRegionBounds.Top+_selectionRegionBounds.Height/2-halfHandleSize, _selectionHandleSize, _selectionHandleSize),
                    new RectangleF(_selectionRegionBounds.Left-halfHandleSize, _selectionRegionBounds.Bottom-halfHandleSize, _selectionHandleSize, _selectionHandleSize),
                    new RectangleF(_selectionRegionBounds.Left+_selectionRegionBounds.Width/2-halfHandleSize, _selectionRegionBounds.Bottom-halfHandleSize, _selectionHandleSize, _selectionHandleSize),
                    new RectangleF(_selectionRegionBounds.Right-halfHandleSize, _selectionRegionBounds.Bottom-halfHandleSize, _selectionHandleSize, _selectionHandleSize)
                };
            }
        }

        /// <summary>
        /// Determines whether the transparency grid has to be painted below
        /// the given <see cref="Bitmap" />, depending on its pixel format.
        /// </summary>
        /// <param name="image"><see cref="Bitmap" /> object to process.</param>
        private void SetPixelFormatValidity(Bitmap image)
        {
            // A null image leaves the flag at its previous value.
            if (image != null)
            {
                lock (ImageLockObject)
                {
                    // The formats in the case list turn the grid on. Every other format turns it
                    // off.
                    switch (image.PixelFormat)
                    {

                        case PixelFormat.Alpha:
                        case PixelFormat.Canonical:
                        case PixelFormat.Format16bppArgb1555:
                        case PixelFormat.Format32bppArgb:
                        case PixelFormat.Format32bppPArgb:
                        case PixelFormat.Format64bppArgb:
                        case PixelFormat.Format64bppPArgb:
                        case PixelFormat.Format4bppIndexed:
                        case PixelFormat.Format8bppIndexed:
                        case PixelFormat.Gdi:
                        case PixelFormat.Indexed:
                        case PixelFormat.Max:
                        case PixelFormat.PAlpha:
                        case PixelFormat.Undefined:
                            {
                                _isPixelFormatOK = true;
                            } break;
                        default:
                            {
                                _isPixelFormatOK = false;
                            } break;
                    }
                }
            }
        }

        /// <summary>
        /// Updates shadow shapes
        /// </summary>
        protected virtual void SetPageShadowImages()
        {
            // With margins off or no image, the method returns before disposing, so existing
            // shadow bitmaps are kept but not drawn.
            if (!_showPageMargins || Image == null)
            {
                return;
            }
            Memory.DisposeObject(_pgShadowHorizontal);
            Memory.DisposeObject(_pgShadowVertical);
            _pgShadowVertical = null;
            _pgShadowHorizontal = null;
            // Images smaller than the shadow thickness on either side get no shadow.
            if (ImageSize.Width < _pageShadowOffset || ImageSize.Height < _pageShadowOffset)
            {
                return;
            }

            float size = _pageShadowOffset * Zoom;
            float xSize = ImageSize.Width * Zoom;
            float ySize = ImageSize.Height * Zoom;
            // Shadows thinner than one client pixel are skipped.
            if (size < 1)
            {
                return;
            }
            // When the zoomed image overflows the client on both axes there is no margin to show,
            // so no shadow is built.
            if (xSize > ClientRectangle.Width && ySize > ClientRectangle.Height)
            {
                return;
            }
            // Bottom strip size is zoomed width plus shadow by shadow, and right strip size is
            // shadow by zoomed height. A 400x300 image at zoom 0.5 with offset 20 gives 210x10 and
            // 10x150.
            Size xlen = new Size((int)Math.Round(xSize + size), (int)size);
            Size ylen = new Size((int)size, (int)Math.Round(ySize));

            // Skips the build when the straight middle section of either strip would have zero
            // length.
            if (xlen.Width - size * 2 == 0 || ylen.Height - size == 0)
            {
                return;
            }

            _pgShadowVertical = new Bitmap(xlen.Width, xlen.Height);
            using (Graphics vertical = Graphics.FromImage(_pgShadowVertical))
            {

                // Left end of the bottom strip: a radial fade centred on the strip's top-left
                // point, from the shadow colour to transparent at one shadow-length away. It is
                // filled only in the first square.
                GraphicsPath pathUL = new GraphicsPath();
                pathUL.AddEllipse(new RectangleF(0, -size, size * 2, size * 2));
                PathGradientBrush pgbUL = new PathGradientBrush(pathUL)
                                              {
                                                  CenterPoint = new PointF(size, 0),
                                                  CenterColor = _pageShadowColor,
                                                  SurroundColors = new[] { Color.Transparent }
                                              };
                vertical.FillRectangle(pgbUL, new RectangleF(0, 0, size, size));

                GraphicsPath pathUR = new GraphicsPath();
                // Right end of the bottom strip: the same radial fade, mirrored to the last
                // square.
                pathUR.AddEllipse(new RectangleF(_pgShadowVertical.Width - size * 2, -size, size * 2, size * 2));
                PathGradientBrush pgbUR = new PathGradientBrush(pathUR)
                                              {
                                                  CenterPoint = new PointF(_pgShadowVertical.Width - size, 0),
                                                  CenterColor = _pageShadowColor,
                                                  SurroundColors = new[] { Color.Transparent }
                                              };
                vertical.FillRectangle(pgbUR, new RectangleF(_pgShadowVertical.Width - size, 0, size, size));

                // Between the two ends, a vertical fade from the shadow colour at the image's
                // bottom edge to transparent.
                RectangleF r = new RectangleF(size, 0, _pgShadowVertical.Width - size * 2, size);
                vertical.FillRectangle(new LinearGradientBrush(r, _pageShadowColor, Color.Transparent, LinearGradientMode.Vertical),r);

                pgbUL.Dispose();
                pathUL.Dispose();
                pgbUR.Dispose();
                pathUR.Dispose();
            }

            _pgShadowHorizontal = new Bitmap(ylen.Width, ylen.Height);
            using (Graphics horizontal = Graphics.FromImage(_pgShadowHorizontal))
            {

                // Top end of the right strip fades radially from the strip's top-left point. The
                // rest below it fades horizontally away from the image.
                GraphicsPath pathLL = new GraphicsPath();
                pathLL.AddEllipse(new RectangleF(-size, 0, size * 2, size * 2));
                PathGradientBrush pgbLL = new PathGradientBrush(pathLL)
                                              {
                                                  CenterPoint = new PointF(0, size),
                                                  CenterColor = _pageShadowColor,
                                                  SurroundColors = new[] { Color.Transparent }
                                              };
                horizontal.FillRectangle(pgbLL, new RectangleF(0, 0, size, size));

                RectangleF r = new RectangleF(0, size, size, (_pgShadowHorizontal.Height - size));
                horizontal.FillRectangle(new LinearGradientBrush(r, _pageShadowColor, Color.Transparent, LinearGradientMode.Horizontal),r);

                pgbLL.Dispose();
                pathLL.Dispose();
            }
        }

        /// <summary>
        /// Updates image tracker image
        /// </summary>
        protected virtual void SetImageTracker()
        {
            if (Image != null)
            {
                // The previous thumbnail is released before a new one replaces it.
                Memory.DisposeObject(_imageTracker);

                Size visualArea;
                // Scales so the longer side equals ImageTrackerSize. An 800x600 image at size 150
                // uses factor 0.1875 and gives 150x112. Square images take the height branch.
                if (ImageSize.Width > ImageSize.Height)
                {
                    float zFactor = ImageTrackerSize / (float)ImageSize.Width;
                    visualArea = new Size(ImageTrackerSize, (int)(ImageSize.Height * zFactor));
                }
                else
                {
                    float zFactor = ImageTrackerSize / (float)ImageSize.Height;
                    visualArea = new Size((int)(ImageSize.Width * zFactor), ImageTrackerSize);
                }

                // The top-left skin piece sets the frame thickness on the top and left. The
                // bottom-right piece sets it on the right and bottom.
                Size looksSize = new Size(Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_TL.Width, Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_TL.Height);
                Size shadowSize = new Size(Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_BR.Width, Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_BR.Height);

                _imageTracker = new Bitmap(visualArea.Width,visualArea.Height);
                _imageTrackerSkin = new Bitmap(visualArea.Width + looksSize.Width + shadowSize.Width,
                                                   visualArea.Height + shadowSize.Width + shadowSize.Height);

                using (Graphics g = Graphics.FromImage(_imageTracker))
                {
                    // When the thumbnail enlarges the image more than twice, as with tiny images,
                    // nearest neighbour keeps the pixels sharp. Otherwise bicubic smooths the
                    // reduction.
                    if (visualArea.Width > ImageSize.Width * 2 || visualArea.Height > ImageSize.Height * 2)
                    {
                        g.InterpolationMode = InterpolationMode.NearestNeighbor;
                    }
                    else
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    }

                    // Reads the bitmap under the shared lock, like every other access to it.
                    lock (ImageLockObject)
                    {
                        g.DrawImage(Image, new Rectangle(new Point(0, 0), visualArea), new Rectangle(new Point(0, 0), new Size(ImageSize.Width, ImageSize.Height))
                                    , GraphicsUnit.Pixel);
                    }
                }
                using (Graphics g = Graphics.FromImage(_imageTrackerSkin))
                {
                    // The frame is built from corner bitmaps drawn unscaled and edge bitmaps tiled
                    // with texture brushes. The right and bottom brushes are translated so their
                    // tiling starts at the thumbnail's edge.
                    g.DrawImageUnscaled(Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_TL, new Point(0, 0));

                    using (TextureBrush brushTop = new TextureBrush(Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_T))
                    {
                        g.FillRectangle(brushTop,
                                        new Rectangle(new Point(looksSize.Width, 0),
                                                      new Size(visualArea.Width, Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_T.Height)));
                    }
                    g.DrawImageUnscaled(Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_TR,
                                        new Point(looksSize.Width + visualArea.Width, 0));

                    using (TextureBrush brushLeft = new TextureBrush(Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_L))
                    {
                        g.FillRectangle(brushLeft,
                                        new Rectangle(new Point(0, looksSize.Height),
                                                      new Size(looksSize.Width, visualArea.Height)));
                    }
                    using (TextureBrush brushRight = new TextureBrush(Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_R))
                    {
                        brushRight.TranslateTransform(visualArea.Width, 0);
                        g.FillRectangle(brushRight,
                                        new Rectangle(new Point(visualArea.Width + looksSize.Width, looksSize.Height),
                                                      new Size(shadowSize.Width, visualArea.Height)));
                    }

                    g.DrawImageUnscaled(Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_BL,
                                        new Point(0, visualArea.Height + shadowSize.Height));

                    using (TextureBrush brushBottom = new TextureBrush(Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_B))
                    {
                        brushBottom.TranslateTransform(0, visualArea.Height);
                        g.FillRectangle(brushBottom,
                                        new Rectangle(new Point(looksSize.Width, visualArea.Height + looksSize.Height),
                                                      new Size(visualArea.Width, shadowSize.Height)));
                    }
                    g.DrawImageUnscaled(Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_BR,
                                        new Point(looksSize.Height + visualArea.Width,
                                                  visualArea.Height + looksSize.Height));

                }
            }
        }

        protected void SetZoomBox()
        {
            // Without both an image and a thumbnail, the box and visible area are cleared further
            // down.
            if (Image != null && _imageTracker != null)
            {
                SizeF imageMainView = GetImageSize();
                SizeF _imageTrackerView =  new SizeF(imageMainView.Width, imageMainView.Height);


                // Maps client geometry into thumbnail pixels by the ratio thumbnail width to
                // zoomed image width. With zoomed width 2000, thumbnail 150, offset -500 and
                // client 800, the box starts 37 pixels in and is 60 wide.
                _zoomBoxRect = new Rectangle(
                                                   (int)((-mScrollOffset.X) / _imageTrackerView.Width * _imageTracker.Width) +
                                                   this._imageTrackerLocation.X,
                                                   (int)((-mScrollOffset.Y) / _imageTrackerView.Height * _imageTracker.Height) +
                                                   this._imageTrackerLocation.Y,
                                                   (int)((ClientRectangle.Width / _imageTrackerView.Width * _imageTracker.Width)),
                                                   (int)((ClientRectangle.Height / _imageTrackerView.Height * _imageTracker.Height)));

                // The visible area is reported only at zoom 1 or above: offset -500 at zoom 2
                // gives x 250 and a width of half the client width.
                if (Zoom >= 1)
                {
                    _visibleArea = new Rectangle((int)((-mScrollOffset.X / Zoom)), ((int)(-mScrollOffset.Y / Zoom)),
                                                 ((int)(ClientRectangle.Width / Zoom)),
                                                 ((int)(ClientRectangle.Height / Zoom)));
                }
                else
                {
                    _visibleArea = Rectangle.Empty;
                }
                return;
            }

            _zoomBoxRect = Rectangle.Empty;
            _visibleArea = Rectangle.Empty;
        }

        /// <summary>
        /// Updates cursor
        /// </summary>
        protected virtual void SetCursor()
        {
            // Uses the current mouse position, so keyboard modifier changes can update the cursor
            // without a mouse event.
            SetCursor(this.PointToClient(MousePosition));
        }

        /// <summary>
        /// Updates cursor
        /// </summary>
        /// <param name="location">Location relative to the default dialog origin at the Control's upper-left corner.</param>
        protected virtual void SetCursor(Point location)
        {
            if (Image != null)
            {
                // Selection cursors apply outside the thumbnail, or anywhere while a selection or
                // the image is being dragged. Over the thumbnail the hand cursor is shown.
                if (!Geometry.IsPointInRectangle(location, new Rectangle(_imageTrackerLocation, _imageTracker.Size)) || !ShowImageTracker || IsSelectionMoving || IsImageMoving)
                {
                    if (!_allowSelection)
                    {
                        Cursor = CustomCursors.Hand;
                        return;
                    }

                    // Tests the pointer against each selection rectangle after converting it to
                    // client coordinates.
                    bool pointEnamelsSelection = false;
                    foreach (RectangleF rect in _selectionRectangles)
                    {
                        if (Geometry.IsPointInRectangle(location, ImageToScreen(rect)))
                        {
                            pointEnamelsSelection = true;
                        }
                    }

                    

                    // Priority order: a move in progress, then Control to add, then Alt to remove,
                    // then hovering over the selection, and finally the plain select cursor.
                    if (IsSelectionMoving)
                    {
                        Cursor = CustomCursors.MoveSelection;
                        return;
                    }

                    if ((ModifierKeys & Keys.Control) == Keys.Control && AllowComplexSelection)
                    {
                        Cursor = CustomCursors.AddSelection;
                        return;
                    }

                    if ((ModifierKeys & Keys.Alt) == Keys.Alt && AllowComplexSelection)
                    {
                        Cursor = CustomCursors.RemoveSelection;
                        return;
                    }

                    if (pointEnamelsSelection)
                    {
                        Cursor = CustomCursors.MoveSelection;
                        return;
                    }

                    Cursor = CustomCursors.Select;
                }
                else
                {
                    Cursor = CustomCursors.Hand;
                }
            }
            else
            {
                Cursor = CustomCursors.Default;
            }
        }
        /// <summary>
        /// Snaps a client coordinate to the centre of a zoomed pixel. At zoom 4, 11 becomes 2.75,
        /// rounds to 3, and returns 12 + 2 = 14.
        /// </summary>
        protected int GetCorrectedCoordinate(int coor)
        {
            float f = (float)(coor / Zoom);

            return (int) (Math.Round(f)*Zoom+(Zoom/2));
        }

        #region Eventos Scrolls

        /// <summary>
        /// Fires when the vertical scrolls is scrolling.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Events arguments</param> 
        protected void VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Inverts the bar mapping: range -517 with bar value -100 gives offset -417. The
            // setter then clamps it.
            ScrollOffset = new Point(mScrollOffset.X, VerticalScrollRange - _vScrollBar.Value);
        }

        /// <summary>
        /// Fires when the horizontal scrolls is scrolling.
        /// </summary>
        /// <param name="sender">Event ssender</param>
        /// <param name="e">Events arguments</param> 
        protected void HScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Same inversion for the horizontal axis, keeping the current vertical offset.
            ScrollOffset = new Point(
                HorizontalScrollRange - _hScrollBar.Value, mScrollOffset.Y);
        }

        /// <summary>
        /// Updates container's scrolls dimension and location
        /// </summary>
        protected void FitScrollBars()
        {
            // Places the bars along the bottom and right edges. With scroll bars disallowed the
            // horizontal bar gets zero height at the bottom edge.
            _hScrollBar.Location = new Point(0, ClientRectangle.Height - (AllowScrollBars ? SystemInformation.HorizontalScrollBarHeight : 0));
            _hScrollBar.Size = new Size(ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth, AllowScrollBars ? SystemInformation.HorizontalScrollBarHeight : 0);
            _vScrollBar.Location = new Point(ClientRectangle.Width - (AllowScrollBars ? SystemInformation.VerticalScrollBarWidth : 0), 0);
            _vScrollBar.Size = new Size(SystemInformation.VerticalScrollBarWidth, ClientRectangle.Height - (AllowScrollBars ? SystemInformation.HorizontalScrollBarHeight : 0));
        }

        #endregion

        /// <summary>
        /// Gets fired when the control needs painting
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Because the control is opaque, the background is painted only when the zoomed image
            // leaves part of the client uncovered.
            if (GetImageSize().Width < ClientRectangle.Width || GetImageSize().Height < ClientRectangle.Height)
            {
                if (_backgroundBrush != null && BackgroundType != BackgroundTypes.None)
                {
                    // A radial brush fills only the ellipse inside the client rectangle, so the
                    // corners are first filled with the outer colour.
                    if (BackgroundType == BackgroundTypes.Radial)
                    {
                        e.Graphics.FillRectangle(new SolidBrush(BackgroundColor1), ClientRectangle);
                    }
                    e.Graphics.FillRectangle(_backgroundBrush, ClientRectangle);
                }
            }

            // Painting order: image, then selection over it, then the thumbnail on top of both.
            if (Image != null)
            {
                PaintImage(e);
                PaintSelection(e);
                PaintImageTracker(e);
                
                // Fills the square where the two bars would meet, so no stale pixels show there.
                if (_vScrollBar.Visible || _hScrollBar.Visible)
                {
                    e.Graphics.FillRectangle(
                        new SolidBrush(BackColor),
                        new Rectangle(
                            ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth,
                            ClientRectangle.Height - SystemInformation.HorizontalScrollBarHeight,
                            SystemInformation.VerticalScrollBarWidth,
                            SystemInformation.HorizontalScrollBarHeight));
                }
            }

            base.OnPaint(e);
        }

        protected virtual void PaintImage(PaintEventArgs e)
        {
            if (Image == null)
            {
                return;
            }

            // Nearest neighbour keeps enlarged pixels as sharp blocks. Reductions use the
            // pre-scaled copy instead.
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.CompositingQuality = CompositingQuality.HighSpeed;
            e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;

            PointF location = new PointF(ScrollOffset.X, ScrollOffset.Y);
            Size requestedSize = _imageSize;
            SizeF actualSize = new SizeF(requestedSize.Width * Zoom, requestedSize.Height * Zoom);
            // Shifts left and up by half the zoom, truncated (2 pixels at zoom 4), matching the
            // -Zoom/2 term in ImageToScreen so the selection lines up with the pixels.
            location.X -= (int)(Zoom / 2);
            location.Y -= (int)(Zoom / 2);
            RectangleF bounds = new RectangleF(location, actualSize);
            // The grid is painted under the image area: the full zoomed bounds at zoom 1 or above,
            // and the resampled copy's size below 1.
            if (_isPixelFormatOK)
            {
                _textureBrush.ResetTransform();
                _textureBrush.TranslateTransform(location.X, location.Y);

                if (Zoom >= 1)
                {
                    e.Graphics.FillRectangle(_textureBrush, bounds);
                }
                else
                {
                    e.Graphics.FillRectangle(_textureBrush, new RectangleF(location, ResampledImage.Size));
                }
            }

            if (Zoom >= 1)
            {
                PointF pointWithOffset = new PointF(0, 0);
                // When enlarging, the source rectangle starts half a pixel earlier, so each source
                // pixel maps onto a whole block instead of being cut at the edges.
                if (Zoom != 1)
                {
                    pointWithOffset = new PointF(-0.5f, -0.5f);
                }
                lock (ImageLockObject)
                {
                    e.Graphics.DrawImage(_image, bounds, new RectangleF(pointWithOffset, new SizeF(_imageSize.Width, requestedSize.Height)), GraphicsUnit.Pixel);
                }
            }
            else if (ResampledImage != null)
            {
                // Below zoom 1 the pre-scaled copy is drawn unscaled. If SetResampledImage built
                // none, nothing is drawn.
                e.Graphics.DrawImage(ResampledImage, location);
            }

            if (ShowPageMargins)
            {
                if (_pgBorderPen != null)
                {
                    // The border rectangle grows by its width and moves up and left by the same
                    // amount, so the stroke sits outside the image.
                    bounds.Width = bounds.Width + _pageBorderWidth;
                    bounds.Height = bounds.Height + _pageBorderWidth;
                    bounds.Offset(-(_pageBorderWidth), -(_pageBorderWidth));
                    e.Graphics.DrawRectangle(_pgBorderPen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                }
                if (_pgShadowVertical != null)
                {
                    // The bottom strip hangs under the bordered bounds and the right strip runs
                    // down their right side, one pixel below the top.
                    e.Graphics.DrawImageUnscaled(_pgShadowVertical, (int)Math.Round(bounds.X), (int)Math.Round(bounds.Bottom));
                }
                if (_pgShadowHorizontal != null)
                {
                    e.Graphics.DrawImageUnscaled(_pgShadowHorizontal, (int)Math.Round(bounds.Right), (int)Math.Round(bounds.Top + 1));
                }
            }
        }

        protected virtual void PaintSelection(PaintEventArgs e)
        {
            // Paints while a selection exists or one is being dragged.
            if (!IsSelectionEmpty || IsSelecting)
            {
                if (DrawSelection)
                {
                    e.Graphics.FillRegion(_selectionBrush, _selectionLineRegion);
                }

                // The in-progress path is scaled by the zoom and then moved to the image's client
                // origin. Matrix operations prepend by default, so the scale applied second is
                // performed first.
                if (_lastSelection.PointCount > 0)
                {
                    GraphicsPath path = null;

                    Matrix matrix = new Matrix();

                    Point p = ImageToScreen(new Point());
                    matrix.Translate(p.X, p.Y);
                    matrix.Scale(Zoom, Zoom);

                    path = _lastSelection.Clone() as GraphicsPath;
                    path.Transform(matrix);
                    e.Graphics.DrawPath(_selectionPen, path);

                    matrix.Dispose();
                    path.Dispose();
                }

                // Draws the handles and the dotted box in dark, shifted one pixel right and down
                // through the Graphics transform, then resets the transform and draws them in
                // light at the true position.
                if (AllowSelectionTransform && _selectionControlPoints != null)
                {
                    Matrix matrix = new Matrix();
                    matrix.Translate(1, 1);
                    e.Graphics.Transform = matrix;

                    // Relative mode shows only the four corners, indices 0, 2, 5 and 7.
                    RectangleF[] cp = RelativeSelectionTransform ? new RectangleF[] { _selectionControlPoints[0], _selectionControlPoints[2], _selectionControlPoints[5], _selectionControlPoints[7] } : _selectionControlPoints;
                    e.Graphics.FillRectangles(_foreBrush, cp);
                    e.Graphics.DrawRectangle(_forePen, _selectionRegionBounds.X, _selectionRegionBounds.Y, _selectionRegionBounds.Width, _selectionRegionBounds.Height);
                    e.Graphics.ResetTransform();
                    e.Graphics.FillRectangles(_backBrush, cp);
                    e.Graphics.DrawRectangles(Pens.Gray, cp);
                    e.Graphics.DrawRectangle(_backPen, _selectionRegionBounds.X, _selectionRegionBounds.Y, _selectionRegionBounds.Width, _selectionRegionBounds.Height);
                }
            }
        }

        protected virtual void PaintImageTracker(PaintEventArgs e)
        {
            if (_imageTracker != null && ShowImageTracker)
            {
                Rectangle trackingRect = new Rectangle(_imageTrackerLocation, _imageTracker.Size);

                // Paint the _imageTracker
                ImageAttributes ia = new ImageAttributes();
                ColorMatrix cm = new ColorMatrix();

                // Matrix33 scales alpha, so the same attributes fade both the thumbnail and its
                // frame.
                cm.Matrix33 = ImageTrackerTransparency;
                ia.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                e.Graphics.DrawImage(_imageTracker, new Rectangle(_imageTrackerLocation, new Size(_imageTracker.Width, _imageTracker.Height)), 0, 0,
                                     _imageTracker.Width, _imageTracker.Height, GraphicsUnit.Pixel, ia);

                // The frame bitmap's origin lies up and left of the thumbnail by the top-left skin
                // size, as it was composed in SetImageTracker.
                e.Graphics.DrawImage(_imageTrackerSkin,
                                     new Rectangle(new Point(
                                                       _imageTrackerLocation.X - Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_TL.Width,
                                                       _imageTrackerLocation.Y - Dranefen.Skin.Skin.Skin_AdvancedPictureBox_ImageTracker_TL.Height),
                                                  _imageTrackerSkin.Size),
                                     0, 0, _imageTrackerSkin.Width, _imageTrackerSkin.Height,
                                     GraphicsUnit.Pixel, ia);

                // Paint the _zoomBoxRect
                Rectangle paintBox = Rectangle.Intersect(trackingRect, _zoomBoxRect);

                // Draw the Zoom Box (always that the whole image won't fit in the viewable area
                if (trackingRect != paintBox)
                {

                    // Reaching this point means the zoom box does not cover the whole thumbnail.
                    // The box is shrunk by half the pen width and by one pixel so the stroke stays
                    // inside it, with a minimum size of 1.
                    paintBox.Inflate((int)(-ZoomBoxBorderWidth / 2), (int)(-ZoomBoxBorderWidth / 2));
                    paintBox.Width -= 1;
                    paintBox.Height -= 1;

                    if (paintBox.Width == 0) paintBox.Width = 1;
                    if (paintBox.Height == 0) paintBox.Height = 1;

                    e.Graphics.DrawRectangle(new Pen(ZoomBoxBorderColor, ZoomBoxBorderWidth), paintBox);

                    // A translucent black copy, offset one pixel, serves as a drop shadow for the
                    // box.
                    paintBox.X += 1;
                    paintBox.Y += 1;
                    e.Graphics.DrawRectangle(new Pen(Color.FromArgb(50, Color.Black), ZoomBoxBorderWidth), paintBox);
                }

                ia.Dispose();
            }

        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Refits the scrollbars, the image tracker, the image and the background brush when the control is resized
        /// </summary>
        /// <param name="e">Events arguments</param>
        protected override void OnResize(EventArgs e)
        {
            // Scroll bars are placed first, because the tracker clamp and the scroll ranges depend
            // on client size.
            FitScrollBars();
            
            if (Image != null)
            {
                // Keeps Image Tracker In Limits
                ImageTrackerLocation = ImageTrackerLocation;
                //Refits the image
                Fit(FitOnResize);
            }
            // Gradient brushes are tied to ClientRectangle, so they are rebuilt on every resize.
            SetBackgroundBrush();
            base.OnResize(e);
        }

        /// <summary>
        /// Recreates the background brush for the current <see cref="BackgroundType"/>
        /// </summary>
        private void SetBackgroundBrush()
        {
            Memory.DisposeObject(_backgroundBrush);
            // GDI+ gradient brushes throw for a zero-sized rectangle, for example when the control
            // is minimised. The catch falls back to a solid brush.
            try
            {
                switch (BackgroundType)
                {
                    case BackgroundTypes.None:
                        _backgroundBrush = null;
                        break;

                    case BackgroundTypes.Solid:
                        _backgroundBrush = new SolidBrush(BackColor);
                        break;

                    case BackgroundTypes.Linear:
                        _backgroundBrush = new LinearGradientBrush(ClientRectangle, BackgroundColor1, BackgroundColor2, _backgroundAngle);
                        break;

                    case BackgroundTypes.Reflected:
                        // Three-stop blend, colour 1 to colour 2 at the middle and back to colour
                        // 1, giving a mirrored gradient.
                        LinearGradientBrush reflectedBrush = new LinearGradientBrush(ClientRectangle, BackgroundColor1, BackgroundColor2, _backgroundAngle);
                        ColorBlend blend = new ColorBlend(3);
                        blend.Colors = new[] { BackgroundColor1, BackgroundColor2, BackgroundColor1 };
                        blend.Positions = new[] { 0f, 0.5f, 1f };
                        reflectedBrush.InterpolationColors = blend;
                        _backgroundBrush = reflectedBrush;
                        break;

                    case BackgroundTypes.Radial:
                        GraphicsPath path = new GraphicsPath();
                        // The path gradient fills an ellipse the size of the client. Its centre
                        // gets colour 2 and its rim colour 1.
                        path.AddEllipse(ClientRectangle);
                        PathGradientBrush radialBrush = new PathGradientBrush(path)
                                                            {
                                                                CenterColor = BackgroundColor2,
                                                                SurroundColors = new[] { BackgroundColor1 }
                                                            };
                        _backgroundBrush = radialBrush;
                        break;
                }
            }
            catch
            {
                _backgroundBrush = new SolidBrush(BackColor);
            }
        }

        #region Eventos Mouse

        /// <summary>
        /// Handles when the <see cref="Image" /> is scrolling.
        /// (Mueve el Slider)
        /// </summary>
        /// <param name="e">Events arguments</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Image != null)
            {
                // Saved for every left press. It is the origin of all drag deltas and of the
                // click-without-movement test.
                _imageButtonDownPosition = e.Location;

                if (!Geometry.IsPointInRectangle(e.Location, new Rectangle(_imageTrackerLocation, _imageTracker.Size))
                    || !ShowImageTracker)
                {
					// Without selection, a press on the image starts panning from the current
					// offset.
					if (!_allowSelection)
					{
						IsImageMoving = true;
						mPuntoX = mScrollOffset;
					}
					else
					{
						int selectionBoundingBox = -1;

						// Handles are hit-tested first, so a press on a handle starts a transform
						// even if it is also inside the selection.
						if (AllowSelectionTransform)
						{
							if (_selectionControlPoints!=null)
							{
								selectionBoundingBox = Geometry.IsPointInRectangles(e.Location, _selectionControlPoints);
							}
						}

						// Press-time bounds in image and client coordinates. SelectionTransform
						// measures every move against them.
						_inicialSelectionRegionBounds = _lastSelectionRegionBounds;
						_inicialSelectionControlBounds = _selectionRegionBounds;

						if (selectionBoundingBox >= 0)
						{
							mPuntoA = e.Location;
							// The transform restarts from this copy on every move. The factors
							// start at identity.
							_originalSelectionRegion = _selection.Clone();
							SelectionBoundingBox = (SelectionBoundingBoxes)(selectionBoundingBox + 1);
							IsSelectionTransforming = true;
							_scaleFactor = new SizeF(1, 1);
							_offsetFactor = PointF.Empty;
						}
						else
						{
							bool pointEnamelsSelection = false;
							foreach (RectangleF rect in _selectionRectangles)
							{
								if (Geometry.IsPointInRectangle(e.Location, ImageToScreen(rect)))
								{
									pointEnamelsSelection = true;
								}
							}

							// A press inside the selection without modifiers drags it. Shift,
							// Control or Alt start a new path that OnMouseUp combines according to
							// the modifier.
							if (pointEnamelsSelection
                                && ModifierKeys!=Keys.Shift
								&& (ModifierKeys & Keys.Control) != Keys.Control
								&& (ModifierKeys & Keys.Alt) != Keys.Alt)
							{
								IsSelectionMoving = true;
								mPuntoA = e.Location;
							}
							else
							{
								if (_allowSelection)
								{
									IsSelecting = true;
								}
							}
						}
					}
                }
                else if (!Geometry.IsPointInRectangle(e.Location, _zoomBoxRect) || !IsImageScrollable())
                {
                    IsImageTrackerMoving = true;
                    mPuntoA = _imageTrackerLocation;
                }
                else
                {
                    // A press inside the zoom box saves the offset so ZoomBoxMove can scroll from
                    // it.
                    IsZoomBoxMoving = true;
                    mPuntoA = mScrollOffset;
                }
            }

            // The cursor reflects the mode chosen above.
            SetCursor(e.Location);

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A right click shows the tracker menu over the thumbnail and the image menu
            // elsewhere. Handlers of the Showing events can set Cancel to suppress it.
            if ((e.Button == MouseButtons.Right) && _imageTracker != null)
            {
                ContextEventArgs args = new ContextEventArgs(e.Location);
                if (!Geometry.IsPointInRectangle(e.Location, new Rectangle(_imageTrackerLocation, _imageTracker.Size)) || !ShowImageTracker)
                {
                    if (mImageContextMenu != null)
                    {
                        OnImageContextMenuShowing(this, args);
                        if (!args.Cancel)
                        {
                            mImageContextMenu.Show(this.PointToScreen(e.Location));
                        }
                    }
                }
                else if (mImageTrackerContextMenu != null)
                {
                    OnImageTrackerContextMenuShowing(this, args);
                    if (!args.Cancel)
                    {
                        mImageTrackerContextMenu.Show(this.PointToScreen(e.Location));
                    }
                }
            }

            // Drag modes that need no commit are cleared first.
            bool selectionChanged = false;
            IsImageTrackerMoving = false;
            IsImageMoving = false;
            IsZoomBoxMoving = false;

            if (IsSelectionMoving)
            {
                // Converts the client-pixel drag into image pixels. An offset of 15 at zoom 2 is
                // 7.5, which Math.Round takes to 8.
                SelectionOffset.X = (int) Math.Round(SelectionOffset.X* (1/Zoom));
                SelectionOffset.Y = (int) Math.Round(SelectionOffset.Y*(1/Zoom));

                Selection.Translate(SelectionOffset.X, SelectionOffset.Y);
                selectionChanged = true;
                Matrix m = new Matrix();
                m.Translate(SelectionOffset.X, SelectionOffset.Y);
                // Each history path is moved by the same amount, so GetScaledSelection keeps
                // producing the moved region.
                foreach (var v in _history)
                {
                    v.GetPath().Transform(m);
                }
                selectionChanged = true;
            }
            // Reset before the outline is rebuilt, so the outline is drawn from the moved region
            // alone.
            SelectionOffset = new Point();

            IsSelecting = false;
            IsSelectionMoving = false;

            if (IsSelectionTransforming)
            {
                // The selection was already transformed during the drag. Here the same scale
                // followed by the same translation is applied to every history path.
                Matrix m = new Matrix();
                m.Scale(_scaleFactor.Width, _scaleFactor.Height);
                m.Translate(_offsetFactor.X, _offsetFactor.Y, MatrixOrder.Append);

                foreach (var v in _history)
                {
                    v.GetPath().Transform(m);
                }

                Memory.DisposeObject(_originalSelectionRegion);
                selectionChanged = true;
            }
            IsSelectionTransforming = false;

            
            SelectionBoundingBox = SelectionBoundingBoxes.None;

            // Commits a path drawn since the press: Control unions it, Alt excludes it, and
            // otherwise it replaces the selection and starts a new history.
            if (_allowSelection)
            {
                if (_lastSelection.PointCount == 0)
                {
                    _lastSelection.Reset();
                }
                else
                {
                    if ((ModifierKeys & Keys.Control) == Keys.Control && AllowComplexSelection) // Modify Selection Union
                    {
                        Selection.Union(_lastSelection);
                        _history.Add(new SelectionOperation((GraphicsPath)_lastSelection.Clone(), CombineMode.Union));
                    }
                    else if ((ModifierKeys & Keys.Alt) == Keys.Alt && AllowComplexSelection) // Modify Selection Exclude
                    {
                        Selection.Exclude(_lastSelection);
                        _history.Add(new SelectionOperation((GraphicsPath)_lastSelection.Clone(), CombineMode.Exclude));
                    }
                    else // New Selection  // Original Selection
                    {
                        Selection.MakeEmpty();
                        Selection.Union(_lastSelection);
                        _history.Clear();
                        _history.Add(new SelectionOperation((GraphicsPath)_lastSelection.Clone(), CombineMode.Union));
                    }
                    _isSelectionEmpty = false;
                    _lastSelection.Reset();
                    selectionChanged = true;
                    this.Invalidate();
                }
                // A click released without movement clears a non-empty selection. A path is drawn
                // only on mouse moves, so such a click normally has nothing to commit.
                if (ResetSelectionOnSameLocation && _imageButtonDownPosition == e.Location)
                {
                    RectangleF[] sel = Selection.GetRegionScans(new Matrix());

                    if (sel.Length > 0)
                    {
                        
                        _isSelectionEmpty = true;
                        Selection.MakeEmpty();
                        _lastSelection.Reset();
                        _history.Clear();
                        selectionChanged = true;
                        this.Invalidate();
                    }
                }

                // The outline is rebuilt from the final region before SelectionChanged fires.
                SetSelectionDrawing();
            }

            if (selectionChanged)
            {
                // OnSelectionChanged refreshes the rectangles and image bounds. The press-time
                // bounds are then aligned with them for the next transform.
                OnSelectionChanged(this, EventArgs.Empty);
                _inicialSelectionRegionBounds = _lastSelectionRegionBounds;
            }

            SetCursor(e.Location);


            base.OnMouseUp(e);
        }

        /// <summary>
        /// Handles when the mouse holding the button is moving over the <see cref="Image" /> control.
        /// (Mueve la slide )
        /// </summary>
        /// <param name="e">Events arguments</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Every active mode is serviced on each move. The press logic sets at most one of
            // them.
            if (IsImageTrackerMoving)
            {
                SetZoomBoxDrawing(e);
            }
            if (IsZoomBoxMoving)
            {
                ZoomBoxMove(e);
            }

            if (IsImageMoving && Image != null)
            {
                bool isDraggedOutside = false;
                if (AllowDraggingOutside)
                {
                    // Leaving the client area while panning hands the image to drag-and-drop.
                    // Handlers may change the data and effect, and panning stops.
                    if (e.X < 0 || e.X > Width || e.Y < 0 || e.Y > Height)
                    {
                        IsImageMoving = false;
                        DragOutsideEventArgs args = new DragOutsideEventArgs(Image);
                        args.Effect = DragDropEffects.Copy | DragDropEffects.Link;
                        OnDraggingImageOutside(this, args);
                        DoDragDrop(args.DragData, args.Effect);
                        isDraggedOutside = true;
                    }
                }

                // Panning only happens on axes the image can actually scroll.
                if (!isDraggedOutside && IsImageScrollable())
                {
                    ImageMove(e);
                }
            }

            if (IsSelectionTransforming)
            {
                SelectionTransform(e);
            }

            if (IsSelecting)
            {
                SelectionDrawing(e);
            }

            if (IsSelectionMoving)
            {
                SelectionMove(e);
            }
            SetCursor(e.Location);

            base.OnMouseMove(e);
        }
        private void SelectionMove(MouseEventArgs e)
        {
            // Client-pixel delta from the press point. SetSelectionDrawing applies it to the
            // outline, and OnMouseUp converts it to image pixels.
            SelectionOffset.X =  e.Location.X-mPuntoA.X;
            SelectionOffset.Y = e.Location.Y-mPuntoA.Y;

            if (LimitSelectionToBounds)
            {
                // Stops the selection's left edge before image x 0. With left 10 at zoom 2, a drag
                // of -30 becomes -20.
                if ((float)_lastSelectionRegionBounds.Left + SelectionOffset.X / Zoom < 0)
                {
                    SelectionOffset.X = -(int)Math.Round(_lastSelectionRegionBounds.Left * Zoom);
                }
            }/*Hasta Aqui no permite Sacar la Selección fuera de la ventana*/

            SetSelectionDrawing();
            // will invalidate this control when move the image selection
            this.Invalidate();
        }

        /// <summary>
        /// Updates the selection that is being drawn with the mouse
        /// </summary>
        /// <param name="e">Events arguments</param>
        private void SelectionDrawing(MouseEventArgs e)
        {
            // Normalises the press and current points into a rectangle with a non-negative size
            // before converting it to image coordinates.
            int x = _imageButtonDownPosition.X <= e.X ? _imageButtonDownPosition.X : e.X;
            int y = _imageButtonDownPosition.Y <= e.Y ? _imageButtonDownPosition.Y : e.Y;

            Point a = ScreenToImage(_imageButtonDownPosition);
            Point b = ScreenToImage(e.Location);
            Rectangle rectIm = ScreenToImage(new Rectangle(new Point(x, y), new Size(Math.Abs(e.X - _imageButtonDownPosition.X), Math.Abs(e.Y - _imageButtonDownPosition.Y))));

            switch (this.SelectionType)
            {
                case SelectionTypes.Ratio:
                    {
                        // Width follows height times the ratio. With bounds limiting, the height
                        // is capped first and then the width, rederiving the other side each time.
                        // Ratio 1.5 from (100,100) in a 400x300 image, dragged right and down to
                        // height 250, gives height 200 and width 300.
                        rectIm.Width = (int)(rectIm.Height * SelectionAspectRatio);

                        if (LimitSelectionToBounds)
                        {
                            // keep the start point static
                            if (e.X < _imageButtonDownPosition.X)
                            {
                                int maxHeight = a.Y;
                                int maxWidth = a.X;

                                // verify if the height is within the image bounds
                                if (rectIm.Height > maxHeight)
                                {
                                    rectIm.Height = maxHeight;
                                    rectIm.Width = (int)(rectIm.Height * SelectionAspectRatio);
                                }
                                // the width height is not within the image bounds, 
                                // reset it based on max width
                                if (rectIm.Width > maxWidth)
                                {
                                    rectIm.Width = maxWidth;
                                    rectIm.Height = (int)(rectIm.Width / SelectionAspectRatio);
                                }
                            }
                            else
                            {
                                int maxHeight = Image.Height - a.Y;
                                int maxWidth = Image.Width - a.X;

                                // verify if the height is within the image bounds
                                if (rectIm.Height > maxHeight)
                                {
                                    rectIm.Height = maxHeight;
                                    rectIm.Width = (int)(rectIm.Height * SelectionAspectRatio);
                                }
                                // the width height is not within the image bounds, 
                                // reset it based on max width
                                if (rectIm.Width > maxWidth)
                                {
                                    rectIm.Width = maxWidth;
                                    rectIm.Height = (int)(rectIm.Width / SelectionAspectRatio);
                                }
                            }
                        }
                        // Anchors the rectangle at the start point when dragging left or up, so it
                        // grows away from where the press began.
                        if (e.X < _imageButtonDownPosition.X) rectIm.X = a.X - rectIm.Width;
                        if (e.Y < _imageButtonDownPosition.Y) rectIm.Y = a.Y - rectIm.Height;
                    } break;

                case SelectionTypes.Fixed:
                    {
                        rectIm.Size = SelectionFixedSize;
                        // A fixed-size rectangle is placed with its corner at the pointer's image
                        // position, ignoring the drag extent.
                        rectIm.Location = new Point(b.X, b.Y);
                    } break;
            }

            // The path is rebuilt from scratch on every move, so it only ever holds the current
            // shape.
            _lastSelection.Reset();

            // SelectionTypes.Ellipse forces an ellipse whatever SelectionShape says.
            switch (this.SelectionType == SelectionTypes.Ellipse ? SelectionShapes.Ellipse : this.SelectionShape)
            {
                case SelectionShapes.Ellipse:
                    {
                        _lastSelection.AddEllipse(rectIm);
                    } break;

                default:
                    {
                        _lastSelection.AddRectangle(rectIm);
                    } break;
            }

            this.Invalidate();
        }

        private void SetZoomBoxDrawing(MouseEventArgs e)
        {
            // Thumbnail position is its location at the press plus the mouse delta. The setter
            // clamps it and moves the zoom box.
            int x = mPuntoA.X + e.Location.X - _imageButtonDownPosition.X;
            int y = mPuntoA.Y + e.Location.Y - _imageButtonDownPosition.Y;

            ImageTrackerLocation = new Point(x, y);
            OnImageTrackerMoved(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets fired when moving the zoom box to update its coordinates
        /// </summary>
        /// <param name="e">Events arguments</param>
        private void ZoomBoxMove(MouseEventArgs e)
        {
            Point tmp = mScrollOffset;

            if (HasVScrollbar())//Hay Scroll
            {
                // Moving the box right scrolls the image left. The delta is multiplied by the
                // integer quotient of zoomed size and thumbnail size, so 2000 over 150 gives 13.
                tmp.X = mPuntoA.X - (e.Location.X - _imageButtonDownPosition.X) * 
                    (GetImageSize().Width / _imageTracker.Width);
            }

            if (HasHScrollbar())
            {
                tmp.Y = mPuntoA.Y - (e.Location.Y - _imageButtonDownPosition.Y) * 
                    (GetImageSize().Height / _imageTracker.Height);
            }

            // The setter clamps the result to the scroll range.
            ScrollOffset = tmp;
            OnImageMoved(this, EventArgs.Empty);
        }

        /// <summary>
        /// When a slide occurs in the <see cref="Image"/> control, this monment is when we need to update the coordinates while moving from
        /// the point where it starts the slide. 
        /// Calls <see cref="ScrollOffset"/>
        /// </summary>
        /// <param name="e">Events arguments</param>
        private void ImageMove(MouseEventArgs e)
        {
            Point tmp = mScrollOffset;

            if (HasVScrollbar())
            {
                // The image follows the pointer one to one from the offset saved at the press.
                tmp.X = mPuntoX.X + e.Location.X - _imageButtonDownPosition.X;
            }
            if (HasHScrollbar())
            {
                tmp.Y = mPuntoX.Y + e.Location.Y - _imageButtonDownPosition.Y;
            }

            ScrollOffset = tmp;
            OnImageMoved(this, EventArgs.Empty);
        }

        /// <summary>
        /// Executes the drag action associated to the left button of the mouse.
        /// Mainly used to transform and interactively show the selection
        /// while is being transformed.
        /// Triggered by OnMouseMove()
        /// </summary>
        /// <param name="e">Drag action event data</param>
        private void SelectionTransform(MouseEventArgs e)
        {
            // In relative mode, edge handles do nothing. Only corners scale.
            if (RelativeSelectionTransform)
            {
                switch (SelectionBoundingBox)
                {
                    case SelectionBoundingBoxes.Top:
                    case SelectionBoundingBoxes.Left:
                    case SelectionBoundingBoxes.Right:
                    case SelectionBoundingBoxes.Bottom:
                        return;
                }
            }

            Point endLocation = e.Location;
            Point startLocation = mPuntoA;

            Matrix m;
            float horRatio;
            float verRatio;
            float hor;
            float ver;
            float both;
            float su;
            float sd;
            float sr;
            float sl;

            RectangleF boundsA;
            RectangleF boundss;

            boundss = _inicialSelectionRegionBounds;
            boundsA = _inicialSelectionControlBounds;

            m = new Matrix();

            // Ratios for handles on the left or top, where dragging outward (towards smaller x or
            // y) enlarges. Moving 50 left on a 200-pixel-wide box gives 1.25.
            horRatio = ((float)(startLocation.X - endLocation.X)) / boundsA.Width + 1;
            verRatio = ((float)(startLocation.Y - endLocation.Y)) / boundsA.Height + 1;

            // Ratios for handles on the right or bottom, where dragging towards larger x or y
            // enlarges.
            hor = ((float)(endLocation.X - startLocation.X)) / boundsA.Width + 1;
            ver = ((float)(endLocation.Y - startLocation.Y)) / boundsA.Height + 1;

            if (RelativeSelectionTransform)
            {
                // Relative mode takes the larger of the two ratios that apply to the chosen corner
                // and uses it on both axes, keeping proportions.
                both = 1;
                switch (SelectionBoundingBox)
                {
                    case SelectionBoundingBoxes.TopLeft:
                        both = verRatio > horRatio ? verRatio : horRatio;
                        break;

                    case SelectionBoundingBoxes.TopRight:
                        both = verRatio > hor ? verRatio : hor;
                        break;

                    case SelectionBoundingBoxes.BottomLeft:
                        both = ver > horRatio ? ver : horRatio;
                        break;

                    case SelectionBoundingBoxes.BottomRight:
                        both = ver > hor ? ver : hor;
                        break;
                }

                hor = ver = verRatio = horRatio = both;
            }
            // Translations that keep the opposite edge fixed after scaling. For left 10, width 40
            // and ratio 1.25, su is -12.5: the right edge stays at 50 and the left edge moves to
            // 0.
            su = -boundss.Left * (horRatio - 1) - boundss.Width * (horRatio - 1);
            sd = -boundss.Top * (verRatio - 1) - boundss.Height * (verRatio - 1);
            // sr and sl keep the left and top edges fixed when a right or bottom handle is
            // dragged.
            sr = -boundss.Left * (hor - 1);
            sl = -boundss.Top * (ver - 1);

            // Estiramiento
            switch (SelectionBoundingBox)
            {
                case SelectionBoundingBoxes.TopLeft:
                    _scaleFactor = new SizeF(horRatio, verRatio);
                    _offsetFactor = new PointF(su, sd);
                    break;

                case SelectionBoundingBoxes.Top:
                    _scaleFactor = new SizeF(1, verRatio);
                    _offsetFactor = new PointF(0, sd);
                    break;

                case SelectionBoundingBoxes.TopRight:
                    _scaleFactor = new SizeF(hor, verRatio);
                    _offsetFactor = new PointF(sr, sd);
                    break;

                case SelectionBoundingBoxes.Left:
                    _scaleFactor = new SizeF(horRatio, 1);
                    _offsetFactor = new PointF(su, 0);
                    break;

                case SelectionBoundingBoxes.Right:
                    _scaleFactor = new SizeF(hor, 1);
                    _offsetFactor = new PointF(sr, 0);
                    break;

                case SelectionBoundingBoxes.BottomLeft:
                    _scaleFactor = new SizeF(horRatio, ver);
                    _offsetFactor = new PointF(su, sl);
                    break;

                case SelectionBoundingBoxes.Bottom:
                    _scaleFactor = new SizeF(1, ver);
                    _offsetFactor = new PointF(0, sl);
                    break;

                case SelectionBoundingBoxes.BottomRight:
                    _scaleFactor = new SizeF(hor, ver);
                    _offsetFactor = new PointF(sr, sl);
                    break;
            }

            // Scale first, then translate by appending, the same order OnMouseUp uses to update
            // the history.
            m.Scale(_scaleFactor.Width, _scaleFactor.Height);
            m.Translate(_offsetFactor.X, _offsetFactor.Y, MatrixOrder.Append);


            // The region is rebuilt from the press-time copy each time, so the transform is
            // absolute, not cumulative.
            _selection.Dispose();
            _selection = _originalSelectionRegion.Clone();

            Selection.Transform(m);

            SetSelectionDrawing();

            this.Invalidate();
        }

        /// <summary>
        /// Handles when the mouse wheel is moving up or down to zoom in and out the <see cref="Image" />.
        /// </summary>
        /// <param name="e">Events arguments</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Each wheel notch doubles or halves the zoom. The setter then rounds and clamps the
            // result.
            if (zoomEnabled)
            {
                if (e.Delta > 0)
                {
                    Zoom = Zoom*2;
                }
                else
                {
                    Zoom /= 2;
                }
            }

            base.OnMouseWheel(e);
        }

        #endregion

        #region Eventos Teclado

        /// <summary>
        /// Fires when the use of the <see cref="Cursor.Current"/> is required
        /// </summary>
        /// <param name="e">Events arguments</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Pressing or releasing Control or Alt changes the selection cursor at once.
            SetCursor();
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Fires when the use of the <see cref="Cursor.Current"/> is required
        /// </summary>
        /// <param name="e">Events arguments</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            SetCursor();
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Treats every key as an input key so that all of them reach the control.
        /// </summary>
        /// <param name="keyData">Pressed key</param>
        /// <returns>Always true.</returns>
        protected override bool IsInputKey(Keys keyData)
        {
            // Every key is treated as input, so arrows and Tab reach OnKeyDown instead of moving
            // focus.
            return true;
        }

        #endregion

        /// <summary>
        /// Checks if a <see cref="Point"/> is whithin the <see cref="ImageTracker"/>
        /// </summary>
        /// <param name="point">Point to check</param>
        /// <returns>True if the point is in image tracker</returns>
        protected bool IsPointInImageTracker(Point point)
        {
            // A hidden thumbnail never counts as hit.
            if (Geometry.IsPointInRectangle(point, new Rectangle(_imageTrackerLocation, _imageTracker.Size)) && ShowImageTracker)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if the image was moved
        /// </summary>
        /// <param name="currentLocation">Current mouse location</param>
        /// <returns>True if image was moved</returns>
        protected bool IsImageMoved(Point currentLocation)
        {
            return (currentLocation != _imageButtonDownPosition);
        }

        #region Coordinate transforming

        /// <summary>
        /// Transforms an image rectangle to the client rectangle based on the current
        /// image location.
        /// </summary>
        /// <param name="imageRectangle">Image rectangle</param>
        /// <returns>Client rectangle</returns>
        protected Rectangle ImageToScreen(Rectangle imageRectangle)
        {
            // Scales by the zoom, adds the scroll offset and subtracts half the zoom, matching
            // PaintImage's shift. x 10 at zoom 4 with offset -100 gives 40 - 100 - 2 = -62. Width
            // and height are only scaled.
            imageRectangle.X = (int) Math.Round(imageRectangle.X*Zoom + ScrollOffset.X-Zoom/2);
            imageRectangle.Y = (int)Math.Round(imageRectangle.Y * Zoom + ScrollOffset.Y - Zoom / 2);

            imageRectangle.Width = (int)Math.Round(imageRectangle.Width * Zoom);
            imageRectangle.Height = (int)Math.Round(imageRectangle.Height * Zoom);

            return imageRectangle;
        }

        /// <summary>
        /// Transforms an image rectangle to the client rectangle based on the current
        /// image location.
        /// </summary>
        /// <param name="imageRectangle">Image rectangle</param>
        /// <returns>Client rectangle</returns>
        protected RectangleF ImageToScreen(RectangleF imageRectangle)
        {
            // Same mapping as the integer overload, with every result rounded to a whole pixel.
            imageRectangle.X = (int)Math.Round(imageRectangle.X * Zoom + ScrollOffset.X - Zoom / 2);
            imageRectangle.Y = (int)Math.Round(imageRectangle.Y * Zoom + ScrollOffset.Y - Zoom / 2);

            imageRectangle.Width = (int)Math.Round(imageRectangle.Width * Zoom);
            imageRectangle.Height = (int)Math.Round(imageRectangle.Height * Zoom);

            return imageRectangle;
        }

        /// <summary>
        /// Transforms an image coordinate to the client coordinate based on the
        /// current image location.
        /// </summary>
        /// <param name="imagePoint">Image coordinate</param>
        /// <returns>Client coordinate</returns>
        protected Point ImageToScreen(Point imagePoint)
        {
            return new Point((int) Math.Round(imagePoint.X*Zoom + ScrollOffset.X-Zoom/2),
                (int)Math.Round(imagePoint.Y * Zoom + ScrollOffset.Y - Zoom / 2));
        }

        /// <summary>
        /// Transforms an image coordinate to the client coordinate based on the
        /// current image location.
        /// </summary>
        /// <param name="imagePoint">Image coordinate</param>
        /// <returns>Client coordinate</returns>
        protected PointF ImageToScreen(PointF imagePoint)
        {
            return new PointF((float)Math.Round(imagePoint.X * Zoom + ScrollOffset.X - Zoom / 2),
                (float)Math.Round(imagePoint.Y * Zoom + ScrollOffset.Y - Zoom / 2));
        }

        /// <summary>
        /// Transforms a client coordinate to the image coordinate based on the 
        /// current image location.
        /// </summary>
        /// <param name="screenPoint">A client coordinate</param>
        /// <returns>Image coordinate</returns>
        protected Point ScreenToImage(Point screenPoint)
        {
            // Subtracts the offset and divides by the zoom, with no half-zoom term. Client -62 at
            // offset -100 and zoom 4 gives 9.5, which rounds to 10.
            return new Point((int)Math.Round((screenPoint.X - ScrollOffset.X) / Zoom),
                (int)Math.Round((screenPoint.Y - ScrollOffset.Y) / Zoom));
        }

        /// <summary>
        /// Transforms a client rectangle to the image rectangle based on the 
        /// current image location.
        /// </summary>
        /// <param name="screenRectangle">Client rectangle</param>
        /// <returns>Image rectangle</returns>
        protected Rectangle ScreenToImage(Rectangle screenRectangle)
        {
            // Converts both corners, then swaps them if reversed, so the size is never negative.
            Point topLeft = ScreenToImage(new Point(screenRectangle.Left, screenRectangle.Top));
            Point bottomRight = ScreenToImage(new Point(screenRectangle.Right, screenRectangle.Bottom));

            Int32 left = topLeft.X;
            Int32 top = topLeft.Y;
            Int32 right = bottomRight.X;
            Int32 bottom = bottomRight.Y;

            if (right < left)
            {
                Int32 temp = right;
                right = left;
                left = temp;
            }

            if (bottom < top)
            {
                Int32 temp = bottom;
                bottom = top;
                top = temp;
            }

            return new Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Transforms a client coordinate to the image coordinate based on the 
        /// current image location.
        /// </summary>
        /// <param name="screenPoint">A client coordinate</param>
        /// <returns>Image coordinate</returns>
        protected PointF ScreenToImage(PointF screenPoint)
        {
            return new PointF((float)Math.Round((screenPoint.X - ScrollOffset.X) / Zoom),
                (float)Math.Round((screenPoint.Y - ScrollOffset.Y) / Zoom));
        }

        /// <summary>
        /// Transforms a client rectangle to the image rectangle based on the 
        /// current image location.
        /// </summary>
        /// <param name="screenRectangle">Client rectangle</param>
        /// <returns>Image rectangle</returns>
        protected RectangleF ScreenToImage(RectangleF screenRectangle)
        {
            // Floating-point variant, with the same corner conversion and swap.
            PointF topLeft = ScreenToImage(new PointF(screenRectangle.Left, screenRectangle.Top));
            PointF bottomRight = ScreenToImage(new PointF(screenRectangle.Right, screenRectangle.Bottom));

            Single left = topLeft.X;
            Single top = topLeft.Y;
            Single right = bottomRight.X;
            Single bottom = bottomRight.Y;

            if (right < left)
            {
                Single temp = right;
                right = left;
                left = temp;
            }

            if (bottom < top)
            {
                Single temp = bottom;
                bottom = top;
                top = temp;
            }

            return new RectangleF(left, top, right - left, bottom - top);
        }

        #endregion

        #endregion // End of pritave methods

        #region Public Methods

        /// <summary>
        /// Disposes of disposable members of this object in a safe way
        /// </summary>
        /// <param name="disposing">If true dispose of managed code</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the GDI objects the control created. The bitmap reference is dropped under
            // the lock without disposing the bitmap.
            if (disposing)
            {
                Memory.DisposeObject(_imageTracker);
                Memory.DisposeObject(_imageTrackerSkin);
                Memory.DisposeObject(_selectionPen);
                Memory.DisposeObject(_selectionBrush);
                Memory.DisposeObject(_selectionRegionPath);
                Memory.DisposeObject(_selectionLineRegion);
                Memory.DisposeObject(_lastSelection);
                Memory.DisposeObject(_selection);
                Memory.DisposeObject(_timer);
                Memory.DisposeObject(_lastSelection);
                Memory.DisposeObject(_pgShadowVertical);
                Memory.DisposeObject(_pgShadowHorizontal);
                Memory.DisposeObject(_backBrush);
                Memory.DisposeObject(_foreBrush);
                Memory.DisposeObject(_backPen);
                Memory.DisposeObject(_forePen);
                Memory.DisposeObject(_backgroundBrush);
                lock (ImageLockObject)
                    _image = null;
                _selectionRectangles = null;
            }
            base.Dispose(disposing);
        }

        #region Actualiza imagen

        /// <summary>
        /// Updates image
        /// </summary>
        public void UpdateImage()
        {
            // For changes made to the current bitmap's pixels or size in place. It refreshes the
            // size, thumbnail and resampled copy but does not repaint.
            if (_image != null)
            {
                _imageSize = _image.Size;
                UpdateImageTracker();
                SetResampledImage();
            }
        }

        /// <summary>
        /// Updates image tracker
        /// </summary>
        public void UpdateImageTracker()
        {
            SetImageTracker();
        }

        #endregion

        /// <summary>
        /// Inverts current selection
        /// </summary>
        public void InvertSelection()
        {
            // XORs the selection with the full image rectangle. The same XOR is recorded in the
            // history so GetScaledSelection replays it.
            if (!IsSelectionEmpty && Image != null)
            {
                Rectangle rect = new Rectangle(new Point(), ImageSize);
                Region region = new Region(rect);
                region.Xor(Selection);
                // Assigned to the field directly, so the Selection setter's emptiness check is
                // skipped.
                _selection = region;
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(rect);
                _history.Add(new SelectionOperation(path, CombineMode.Xor));
                SetSelectionDrawing();
                this.Invalidate();
                OnSelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Selects whole image
        /// </summary>
        public void SelectAll()
        {
            // Restarts the history with one union of the whole image rectangle before assigning
            // the region.
            Size bounds = ImageSize;
            Region region = new Region();
            region.MakeEmpty();
            int width = 0, height = 0;
            Rectangle rect = new Rectangle(width, height, bounds.Width, bounds.Height);
            region.Union(rect);
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(rect);
            _history.Clear();
            _history.Add(new SelectionOperation(path, CombineMode.Union));
            Selection = region;

            OnSelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears selection
        /// </summary>
        public void Deselect()
        {
            // A fresh Region is infinite, and the setter turns it into an empty selection.
            Selection = new Region();
            _history.Clear();
            OnSelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fit image 
        /// </summary>
        /// <param name="fitType">Image fitting applied to the current <see cref="Image"/></param>
        public override void Fit(FitTypes fitType)
        {
            // Never zooms past 1.
            Fit(fitType, false);
        }

        /// <summary>
        /// Fit image 
        /// </summary>
        /// <param name="fitType">Image fitting applied to the current <see cref="Image"/></param>
        /// <param name="allowZoomIn">Allows to compute zoom greater than one</param>
        public void Fit(FitTypes fitType, bool allowZoomIn)
        {
            if (Image != null)
            {
                // When margins are shown, the shadow thickness is reserved so the shadow fits too.
                float offset = _showPageMargins ? _pageShadowOffset : 0;

                float zoom = 1f;
                switch (fitType)
                {
                    case FitTypes.Width: // fill to the width
                        zoom = (ClientRectangle.Width - offset) / ImageSize.Width;
                        break;

                    case FitTypes.Height: // fill to the height
                        zoom = (ClientRectangle.Height - offset) / ImageSize.Height;
                        break;

                    case FitTypes.All: // fill the whole image into the visible area
                        // Fits both axes by taking the smaller ratio. Client 800x600, image
                        // 1600x1000 and offset 20 give 0.4875 and 0.58, so 0.4875 is used and the
                        // Zoom setter rounds it to 0.48.
                        float x = (ClientRectangle.Width - offset) / ImageSize.Width;
                        float y = (ClientRectangle.Height - offset) / ImageSize.Height;
                        zoom = Math.Min(x, y);
                        break;

                    case FitTypes.Actual: // actual size
                        zoom = 1;
                        break;

                    case FitTypes.None:
                        zoom = Zoom;
                        break;
                }

                // Unless zooming in is allowed, small images stay at actual size.
                if (!allowZoomIn && zoom > 1)
                {
                    zoom = 1;
                }
                Zoom = zoom;
            }
        }

        /// <summary>
        /// Forces an invalidation of the selection.
        /// </summary>
        public void RefreshSelection()
        {
            SetSelectionDrawing();
            this.Invalidate();
        }

        /// <summary>
        /// Scales the current selection
        /// </summary>
        /// <param name="xRatio">Ratio for horizontal scaling</param>
        /// <param name="yRatio">Ratio for vertical scaling</param>
        /// <returns>Scaled selection</returns>
        public Region GetScaledSelection(float xRatio, float yRatio)
        {
            // Rebuilds the selection from history, starting empty, with each path cloned and
            // scaled. At ratio 2, a rectangle at 10,10,20,20 becomes 20,20,40,40. The caller owns
            // the returned region.
            Region selection = new Region();
            selection.MakeEmpty();

            Matrix m = new Matrix();
            m.Scale(xRatio, yRatio);
            foreach (var v in _history)
            {
                GraphicsPath path = (GraphicsPath)v.GetPath().Clone();
                path.Transform(m);
                // Replays each path with its recorded combine mode.
                switch (v.GetCombineMode())
                {
                    case CombineMode.Complement:
                        selection.Complement(path);
                        break;

                    case CombineMode.Exclude:
                        selection.Exclude(path);
                        break;

                    case CombineMode.Intersect:
                        selection.Intersect(path);
                        break;

                    case CombineMode.Union:
                        selection.Union(path);
                        break;

                    case CombineMode.Xor:
                        selection.Xor(path);
                        break;
                }
                path.Dispose();
            }

            return selection;
        }

        /// <summary>
        /// Gets an array of <see cref="RectangleF"/> containing rectangles
        /// that form specified <see cref="Region"/> in
        /// image coordinates with applied selection and image to tracker rect intersections.
        /// </summary>
        /// <param name="selection">Selection <see cref="Region"/></param>
        /// <returns>Rectangles present in selection</returns>
        public RectangleF[] GetRectanglesFromSelection(Region selection)
        {
            return GetRectanglesFromSelection(selection, new Rectangle(0, 0, ImageSize.Width, ImageSize.Height));
        }

        /// <summary>
        /// Gets an array of <see cref="RectangleF"/> containing rectangles
        /// that form specified <see cref="Region"/> in
        /// image coordinates with applied selection and image to tracker rect intersections.
        /// </summary>
        /// <param name="selection">Selection <see cref="Region"/></param>
        /// <param name="intersectWith"><see cref="Rectangle"/> to intersect with</param>
        /// <returns>Rectangles present in selection</returns>
        public RectangleF[] GetRectanglesFromSelection(Region selection, Rectangle intersectWith)
        {
            if (Image != null)
            {
                using (Region region = selection.Clone())
                {
                    // Clips a copy of the region to the given rectangle, leaving the caller's
                    // region unchanged.
                    region.Intersect(intersectWith);
                    // With an identity matrix, GetRegionScans returns horizontal bands in image
                    // coordinates. Without an image the method returns null.
                    return region.GetRegionScans(new Matrix());
                }
            }
            return null;
        }

        /// <summary>
        /// Up dates resampled image to the current ratio.
        /// </summary>
        public void SetResampledImage()
        {
            Memory.DisposeObject(ResampledImage);

            // A copy is only needed for reductions. At zoom 1 or above PaintImage draws the bitmap
            // directly.
            if (Image == null || Zoom >= 1) return;
            // A 1000x800 image at zoom 0.25 gives a 250x200 copy.
            SizeF resampledRegion = new SizeF(ImageSize.Width * Zoom, ImageSize.Height * Zoom);
            ResampledImage = new Bitmap((int)Math.Round(resampledRegion.Width), (int)Math.Round(resampledRegion.Height));
            using (Graphics g = Graphics.FromImage(ResampledImage))
            {
                // Bicubic is used between 0.5 and 1, and bilinear for stronger reductions.
                if (Zoom >= 0.5f)
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                }
                else
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                }

                ImageAttributes ia = new ImageAttributes();
                // Mirrored wrapping makes samples past the edges repeat the image instead of
                // fading the border towards transparent.
                ia.SetWrapMode(WrapMode.TileFlipXY);

                lock (ImageLockObject)
                {
                    g.DrawImage(Image,
                                new Rectangle(Point.Empty, ResampledImage.Size),
                                0, 0,
                                ImageSize.Width, ImageSize.Height,
                                GraphicsUnit.Pixel, ia);
                }
            }
        }

        #endregion

        #region Events

        #region SelectionChanged

        /// <summary>
        /// This event gets fired when the user changes the selection.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// This event gets called when the <see cref="Selection"/> is changed.
        /// </summary>
        protected virtual void OnSelectionChanged(object sender, EventArgs e)
        {
            // Refreshes the scan rectangles and the image bounds that hit tests and transforms
            // depend on, before any handler runs.
            if (Image != null && !IsSelectionEmpty)
            {
                _selectionRectangles = GetRectanglesFromSelection(Selection);

                using (Graphics gr = this.CreateGraphics())
                using(Region r=_selection.Clone())
                    _lastSelectionRegionBounds = r.GetBounds(gr);
            }
            else
            {
                _selectionRectangles = new RectangleF[0];
                // With no selection, the handles are cleared so none are drawn or hit.
                _selectionControlPoints = null;
            }

            if (SelectionChanged != null)
            {
                SelectionChanged(sender, e);
            }
        }

        #endregion

        #region SelectionTransformChanged

        /// <summary>
        /// This event gets fired when the selection transform option has changed.
        /// </summary>
        public event EventHandler AllowSelectionTransformChanged;

        /// <summary>
        /// This event gets fired when the selection transform option has changed.
        /// </summary>
        protected virtual void OnAllowSelectionTransformChanged(object sender, EventArgs e)
        {
            if (AllowSelectionTransformChanged != null)
            {
                AllowSelectionTransformChanged(sender, e);
            }
        }

        #endregion

        #region ImageTrackerMoved

        /// <summary>
        /// This event gets called when the <see cref="ImageTracker"/> is moved.
        /// </summary>
        public event EventHandler ImageTrackerMoved;

        /// <summary>
        /// This event gets called when the <see cref="ImageTracker"/> is moved.
        /// </summary>
        protected virtual void OnImageTrackerMoved(object sender, EventArgs e)
        {
            if (ImageTrackerMoved != null)
            {
                ImageTrackerMoved(sender, e);
            }
        }

        #endregion

        #region ImageMoved

        /// <summary>
        /// This event gets called when the <see cref="Image"/> is moved.
        /// </summary>
        public event EventHandler ImageMoved;

        /// <summary>
        /// This event gets called when the <see cref="Image"/> is moved.
        /// </summary>
        protected virtual void OnImageMoved(object sender, EventArgs e)
        {
            if (ImageMoved != null)
            {
                ImageMoved(sender, e);
            }
        }

        #endregion

        #region ZoomChanged

        /// <summary>
        /// This event gets fired when the <see cref="Zoom" /> has changed.
        /// </summary>
        public override event EventHandler ZoomChanged;

        /// <summary>
        /// This event gets fired when the <see cref="Zoom" /> has changed.
        /// </summary>
        protected virtual void OnZoomChanged(object sender, EventArgs e)
        {
            if (ZoomChanged != null)
            {
                ZoomChanged(sender, e);
            }
        }

        #endregion

        #region ScrollOffsetChanged

        /// <summary>
        /// This event gets fired when the offset has changed.
        /// </summary>
        public event EventHandler ScrollOffsetChanged;

        /// <summary>
        /// This event gets fired when the offset has changed.
        /// </summary>
        protected virtual void OnScrollOffsetChanged(object sender, EventArgs e)
        {
            if (ScrollOffsetChanged != null)
            {
                ScrollOffsetChanged(sender, e);
            }
        }

        #endregion

        #region ImageChanged

        /// <summary>
        /// This event gets fired when the <see cref="Image" /> has changed.
        /// </summary>
        public event EventHandler ImageChanged;

        /// <summary>
        /// This event gets fired when the <see cref="Image" /> has changed.
        /// </summary>
        protected virtual void OnImageChanged(object sender, EventArgs e)
        {
            if (ImageChanged != null)
            {
                ImageChanged(sender, e);
            }
        }

        #endregion

        #region ImageContextMenuShow

        /// <summary>
        /// Raised before the image menu opens. Setting Cancel on the arguments stops it from
        /// showing.
        /// </summary>
        public event EventHandler<ContextEventArgs> ImageContextMenuShowing;

        protected virtual void OnImageContextMenuShowing(object sender, ContextEventArgs e)
        {
            if (ImageContextMenuShowing != null)
            {
                ImageContextMenuShowing(sender, e);
            }
        }

        #endregion

        #region ImageTrackerContextMenuShow

        /// <summary>
        /// Raised before the thumbnail menu opens, with the same cancel behaviour.
        /// </summary>
        public event EventHandler<ContextEventArgs> ImageTrackerContextMenuShowing;

        protected virtual void OnImageTrackerContextMenuShowing(object sender, ContextEventArgs e)
        {
            if (ImageTrackerContextMenuShowing != null)
            {
                ImageTrackerContextMenuShowing(sender, e);
            }
        }

        #endregion

        #region DraggingImageOutside

        /// <summary>
        /// Raised when panning leaves the control. Handlers may replace DragData or Effect before
        /// DoDragDrop uses them.
        /// </summary>
        public event EventHandler<DragOutsideEventArgs> DraggingImageOutside;

        protected virtual void OnDraggingImageOutside(object sender, DragOutsideEventArgs e)
        {
            if (DraggingImageOutside != null)
            {
                DraggingImageOutside(sender, e);
            }
        }

        public class DragOutsideEventArgs : EventArgs
        {
            private Bitmap _image;
            public object DragData;
            /// <summary>
            /// OnMouseMove overrides this default with copy and link before raising the event.
            /// </summary>
            public DragDropEffects Effect = DragDropEffects.All;

            public DragOutsideEventArgs(Bitmap image)
            {
                SetImage(image);
                // The drag data starts as the bitmap itself.
                DragData = image;
            }

            public Bitmap Image
            {
                get
                {
                    return _image;
                }
            }

            private void SetImage(Bitmap image)
            {
                _image = image;
            }
        }

        #endregion

        #endregion

        #region Selection history

        /// <summary>
        /// A selection path together with the way it was combined into the selection
        /// </summary>
        private sealed class SelectionOperation
        {
            /// <summary>
            /// The path is held by reference. OnMouseUp moves and transforms it in place.
            /// </summary>
            private GraphicsPath _path;
            private CombineMode _combineMode;

            public SelectionOperation(GraphicsPath path, CombineMode combineMode)
            {
                _path = path;
                _combineMode = combineMode;
            }

            public GraphicsPath GetPath()
            {
                return _path;
            }

            public CombineMode GetCombineMode()
            {
                return _combineMode;
            }
        }

        #endregion

        #region Enums

        public enum FitTypes
        {
            All,
            Width,
            Height,
            Actual,
            None,
            /// <summary>
            /// FitBest and FitNo are aliases of All and None.
            /// </summary>
            FitBest = All,
            FitNo = None
        }

        public enum BackgroundTypes
        {
            None,
            Solid,
            Linear,
            Reflected,
            Radial
        }

        /// <summary>
        /// Enum to define selection drawn
        /// </summary>
        public enum SelectionShapes
        {
            Rectangle,
            Ellipse
        }

        /// <summary>
        /// Enum to define various types of selection
        /// </summary>
        public enum SelectionTypes
        {
            Normal,
            Ratio,
            Fixed,
            Ellipse,
            // The names the editor's selection dialog uses: a square-ratio selection and a
            // fixed-size one.
            FixedSquare = Ratio,
            FixedRectangle = Fixed
        }

        /// <summary>
        /// Enum to define posible selection bounding box
        /// </summary>
        protected enum SelectionBoundingBoxes
        {
            /// <summary>
            /// None is zero, so a handle index plus one gives the matching value, in the order of
            /// _selectionControlPoints.
            /// </summary>
            None,
            TopLeft,
            Top,
            TopRight,
            Left,
            Right,
            BottomLeft,
            Bottom,
            BottomRight
        }

        #endregion

    }
}
