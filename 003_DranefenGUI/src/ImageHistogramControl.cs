using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.General;
using Dranefen.Imaging;

namespace Dranefen.GUI {
    /// <summary>
    /// The GUI control to display an image histogram data
    /// </summary>
    public class ImageHistogramControl : Control {
        /// <summary>
        /// Initializes a new instance of the ImageHistogramControl class
        /// </summary>
        public ImageHistogramControl() {
            // ResizeRedraw makes every resize repaint the whole control, and double buffering
            // stops the hint and guide line from flickering when they are redrawn on each mouse
            // move.
            SetStyle(ControlStyles.ResizeRedraw |
              ControlStyles.OptimizedDoubleBuffer, true);
        }

        private Image image;
        /// <summary>
        /// Gets or sets the image to retrieve histogram data
        /// </summary>
        [DefaultValue(null)]
        public Image Image {
            get { return image; }
            set {
                if (image != value) {
                    image = value;
                    // The counts depend on the image, so they are recomputed before the bitmap is
                    // rebuilt from them. A null image or one that is not a Bitmap is passed on as
                    // null.
                    UpdateData();
                    UpdateHistogram();
                }
            }
        }

        private byte alpha = 150;
        /// <summary>
        /// Gets or sets the desired alpha byte that will be used for histogram
        /// backgrounds and gradient lines
        /// </summary>
        [DefaultValue(150)]
        public byte Alpha {
            get { return alpha; }
            set {
                if (alpha != value) {
                    alpha = value;
                    UpdateHistogram();
                }
            }
        }

        private ImageHistogram.Channels channel = ImageHistogram.Channels.All;
        /// <summary>
        /// Gets or set the desired channel to view
        /// </summary>
        [DefaultValue(ImageHistogram.Channels.All)]
        public ImageHistogram.Channels Channel {
            get { return channel; }
            set {
                if (channel != value) {
                    channel = value;
                    // The channel selects which counts are gathered as well as how they are drawn,
                    // so the data has to be rebuilt here. Alpha, normalization, fill and contour
                    // only need a redraw.
                    UpdateData();
                    UpdateHistogram();
                }
            }
        }

        private ImageHistogram.NormalizationType
          normalization = ImageHistogram.NormalizationType.DivideUsingMaximumValue;
        /// <summary>
        /// Gets or sets the desired normalization type
        /// </summary>
        [DefaultValue(ImageHistogram.NormalizationType.DivideUsingMaximumValue)]
        public ImageHistogram.NormalizationType Normalization {
            get { return normalization; }
            set {
                if (normalization != value) {
                    normalization = value;
                    UpdateHistogram();
                }
            }
        }

        private bool fill = true;
        /// <summary>
        /// Gets or sets whether or not histogram areas should be filled with colors
        /// </summary>
        [DefaultValue(true)]
        public bool FillHistogram {
            get { return fill; }
            set {
                if (fill != value) {
                    fill = value;
                    UpdateHistogram();
                }
            }
        }

        private bool drawContour = false;
        /// <summary>
        /// Gets or sets whether or not histograms should be drawn with contour lines
        /// </summary>
        [DefaultValue(false)]
        public bool DrawContour {
            get { return drawContour; }
            set {
                if (drawContour != value) {
                    drawContour = value;
                    UpdateHistogram();
                }
            }
        }

        Rectangle sourceRectangle = Rectangle.Empty;
        /// <summary>
        /// Gets or sets the source rectangle used to retrieve histogram data
        /// </summary>
        [DefaultValue(typeof(Rectangle), "0,0,0,0")]
        public Rectangle SourceRectangle {
            get { return sourceRectangle; }
            set {
                if (sourceRectangle != value) {
                    sourceRectangle = value;
                    // An empty rectangle is the default and is passed on unchanged to the
                    // histogram data call.
                    UpdateData();
                    UpdateHistogram();
                }
            }
        }

        private Bitmap histogram;
        /// <summary>
        /// Gets the histogram image
        /// </summary>
        [Browsable(false)]
        public Bitmap Histogram {
            get { return histogram; }
        }

        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
        protected override Size DefaultSize {
            get { return new Size(256, 100); }
        }

        private bool hasMouse;
        private ImageHistogram.ImageHistogramData data;

        private string hint = string.Empty;
        private Point lastMouse;

        private bool showValues = true;
        /// <summary>
        /// Gets or sets whether to show values at the left-top on mouse move
        /// </summary>
        [DefaultValue(true)]
        public bool ShowValues {
            get { return showValues; }
            set {
                if (showValues != value) {
                    showValues = value;
                    Invalidate();
                }
            }
        }

        private void UpdateData() {
            // Any hint built from the previous data would show stale counts, so it is cleared
            // together with the data.
            data = ImageHistogram.GetImageHistogramData(
              image as Bitmap, sourceRectangle, Channel);
            hint = string.Empty;
        }

        private void RebuildHistogram() {
            // The old bitmap is disposed first so that each rebuild leaves only one bitmap alive.
            // When there is no data the field stays null and OnPaint draws nothing but the base
            // paint.
            Memory.DisposeObject(histogram); histogram = null;
            if (data != null) {
                // The bitmap is rendered at the current control size. Because of that, OnResize
                // has to rebuild it rather than let the old one be stretched.
                histogram = ImageHistogram.FromHistogramData(
                  data, Size, alpha, channel, normalization,
                  fill, drawContour);
            }
        }

        /// <summary>
        /// Paints the control
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            if (histogram != null) {
                e.Graphics.DrawImage(histogram, ClientRectangle);
                if (hasMouse && ShowValues) {
                    // The hint is drawn twice with a one-pixel offset, white underneath and dark
                    // gray on top, so it stays readable over both light and dark parts of the
                    // histogram.
                    e.Graphics.DrawString(hint, Font, Brushes.White, new Point(1, 1));
                    e.Graphics.DrawString(hint, Font, new SolidBrush(Color.FromArgb(50, 50, 50)),
                      Point.Empty);
                    Pen dashPen = new Pen(Color.DimGray, 1);
                    dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    e.Graphics.DrawLine(dashPen, new Point(lastMouse.X, 0),
                      new Point(lastMouse.X, Height));
                    dashPen.Dispose();
                }
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Fired when the control is resized
        /// </summary>
        protected override void OnResize(System.EventArgs e) {
            // Rebuilding here keeps the histogram bitmap the same size as the client area after
            // every resize.
            RebuildHistogram();
            base.OnResize(e);
        }

        /// <summary>
        /// Fired when the mouse pointer moves over this control
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            lastMouse = e.Location;
            if (data != null) {
                if (ShowValues) {
                    // Maps the pixel column to one of 256 levels. For example, on a 512-pixel-wide
                    // control, X = 100 gives level 50.
                    int x = (int)(e.X * (256f / Width));
                    string lineEnd = "\r\n";
                    // The mouse can report coordinates outside the control, for example a negative
                    // X or X equal to Width, which maps to 256. Such a level would index past the
                    // count arrays, so it is skipped and the previous hint stays.
                    if (x >= 0 && x <= 255) {
                        // The first line shows the level, and each channel that is included adds
                        // one line with its count at that level.
                        hint = string.Format("= {0}{1}", x, lineEnd);
                        if (data.IncludeRedChannel)
                            hint += string.Format("{1} {0}{1}", data.RedCounts[x], lineEnd);
                        if (data.IncludeGreenChannel)
                            hint += string.Format("{1} {0}{1}", data.GreenCounts[x], lineEnd);
                        if (data.IncludeBlueChannel)
                            hint += string.Format("{1} {0}{1}", data.BlueCounts[x], lineEnd);
                        if (data.IncludeRGBChannel)
                            hint += string.Format("{1} {0}{1}", data.RGBCounts[x], lineEnd);
                    }
                }
            }
            // The control is invalidated even when there is no data or values are hidden, so the
            // dashed guide line still follows the mouse.
            Invalidate();
            base.OnMouseMove(e);
        }

        protected override void OnMouseEnter(System.EventArgs e) {
            // Only while the mouse is over the control are the hint and guide line painted.
            // Leaving the control clears this flag and removes them on the next paint.
            hasMouse = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e) {
            hasMouse = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Updates histogram image
        /// </summary>
        public void UpdateHistogram() {
            UpdateHistogram(false);
        }

        /// <summary>
        /// Updates histogram image
        /// </summary>
        /// <param name="resetData">Whether or not to reset the histogram data</param>
        public void UpdateHistogram(bool resetData) {
            // Passing false only redraws from the existing counts. Pass true when the image's
            // pixels changed without the Image reference changing.
            if (resetData)
                UpdateData();
            RebuildHistogram();
            Invalidate();
        }
    }
}
