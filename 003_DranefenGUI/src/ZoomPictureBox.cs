/*
 * Draws an image scaled by a zoom factor, panned by dragging with the left button and zoomed with
 * the mouse wheel. picturePoint holds the image's top-left offset in control pixels: MouseDown
 * stores the press point and that offset, MouseMove adds the drag distance to them, and OnPaint
 * clamps the offset before building the scale-and-translate transform. Zoom stays between
 * MinimumZoom and MaximumZoom and raises ZoomChanged only when it really changes. While Image is
 * null, InitalImage is drawn centered at its own size; with neither set, nothing is painted.
 */
namespace Dranefen.GUI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class ZoomPictureBox : ZoomableControl
    {
        /// <summary>
        /// Offset of the image's top-left corner in control pixels; it is zero or negative when the
        /// image is larger than the control and positive when the image is centered in a larger
        /// control.
        /// </summary>
        private Point picturePoint;
        private Point mouseDownPoint;
        /// <summary>
        /// Offset at the moment the left button went down, so each move adds the full distance from
        /// the press point instead of accumulating small deltas.
        /// </summary>
        private Point picturePointAtMouseDownPoint;
        private Image initialImage;
        private Image image;
        private float zoom = 1f;
        private float maximumZoom = 4f;
        private float minimumZoom = 0.25f;
        private float zoomSteps = 0.25f;
        private InterpolationMode interpolationMode = InterpolationMode.High;

        public ZoomPictureBox()
        {
            // Opaque and AllPaintingInWmPaint leave all drawing to OnPaint, and double buffering
            // avoids flicker while panning.
            base.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            base.Cursor = Cursors.SizeAll;
            base.MouseMove += new MouseEventHandler(this.ZoomPictureBox_MouseMove);
            base.MouseDown += delegate (object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    this.mouseDownPoint = e.Location;
                    this.picturePointAtMouseDownPoint = this.picturePoint;
                }
            };
            base.MouseWheel += new MouseEventHandler(this.ZoomPictureBox_MouseWheel);
        }

        public event EventHandler VisibleAreaChanged;

        protected virtual void OnVisibleAreaChanged(object sender, EventArgs e)
        {
            if (this.VisibleAreaChanged != null)
            {
                this.VisibleAreaChanged(sender, e);
            }
        }

        public override event EventHandler ZoomChanged;

        protected virtual void OnZoomChanged(object sender, EventArgs e)
        {
            if (this.ZoomChanged != null)
            {
                this.ZoomChanged(sender, e);
            }
        }

        [Category("Appearance"), Description("The initial image to be displayed")]
        public Image InitalImage
        {
            get
            {
                return this.initialImage;
            }
            set
            {
                this.initialImage = value;
                base.Invalidate();
            }
        }

        [Category("Appearance"), Description("The image to be displayed")]
        public Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
                this.picturePoint = Point.Empty;
                base.Cursor = Cursors.SizeAll;
                base.Invalidate();
            }
        }

        [Description("The zoom factor. Less than 1 to reduce. More than 1 to magnify."), Category("Appearance")]
        public override float Zoom
        {
            get
            {
                return this.zoom;
            }
            set
            {
                // Clamps into [minimumZoom, maximumZoom] and fires ZoomChanged only on a real
                // change, so setting the same value, or one that clamps to the current value,
                // raises nothing.
                float zoom = this.zoom;
                this.zoom = Math.Min(Math.Max(value, this.minimumZoom), this.maximumZoom);
                if (this.zoom.CompareTo(zoom) != 0)
                {
                    base.Invalidate();
                    this.OnZoomChanged(this, EventArgs.Empty);
                }
            }
        }

        [Category("Appearance"), Description("The maximum zoom.")]
        public override float MaximumZoom
        {
            get
            {
                return this.maximumZoom;
            }
            set
            {
                // Kept between minimumZoom and 10; changing a bound leaves the current zoom as it
                // is until the next Zoom set.
                this.maximumZoom = Math.Min(Math.Max(value, this.minimumZoom), 10f);
                base.Invalidate();
            }
        }

        [Category("Appearance"), Description("The minimum zoom.")]
        public override float MinimumZoom
        {
            get
            {
                return this.minimumZoom;
            }
            set
            {
                this.minimumZoom = Math.Min(Math.Max(value, 0f), this.maximumZoom);
                base.Invalidate();
            }
        }

        [Description("The zoom steps."), Category("Appearance")]
        public override float ZoomSteps
        {
            get
            {
                return this.zoomSteps;
            }
            set
            {
                this.zoomSteps = Math.Min(Math.Max(value, 0.01f), 1f);
                base.Invalidate();
            }
        }

        [Description("The interpolation mode used to smooth the drawing"), Category("Appearance")]
        public InterpolationMode InterpolationMode
        {
            get
            {
                return this.interpolationMode;
            }
            set
            {
                this.interpolationMode = value;
            }
        }

        public Rectangle VisibleArea
        {
            get
            {
                // Maps the control's rectangle into image pixels: with picturePoint (-100, 0),
                // zoom 2 and width 400, X is 50 and Width is 200.
                return new Rectangle((int)-((float)this.picturePoint.X / this.zoom), (int)-((float)this.picturePoint.Y / this.zoom), (int)(((float)base.Width) / this.zoom), (int)(((float)base.Height) / this.zoom));
            }
        }

        /// <summary>
        /// Left empty so the background is painted only from OnPaint, and only when there is an
        /// image to draw.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if ((this.image == null) && (this.initialImage == null))
            {
                return;
            }
            base.OnPaintBackground(e);
            if ((this.image == null) && (this.initialImage != null))
            {
                e.Graphics.InterpolationMode = this.interpolationMode;
                Rectangle destRect = new Rectangle((base.Width - this.initialImage.Width) / 2, (base.Height - this.initialImage.Height) / 2, this.initialImage.Width, this.initialImage.Height);
                e.Graphics.DrawImage(this.initialImage, destRect, new Rectangle(0, 0, this.initialImage.Width, this.initialImage.Height), GraphicsUnit.Pixel);
                // The hand cursor shows only while the initial image is drawn; the Image setter
                // puts back SizeAll.
                base.Cursor = Cursors.Hand;
                base.OnPaint(e);
            }
            else
            {
                float scaledWidth = this.image.Width * this.zoom;
                float scaledHeight = this.image.Height * this.zoom;
                // Stops the image being dragged past an edge. On each axis the offset is at most 0
                // and at least (control size minus scaled size); when the control is larger, half
                // that gap is used, which always centers the image. Width 400 with scaled width
                // 200 gives X 100, while scaled width 800 limits X to -400..0.
                this.picturePoint = new Point(Math.Max(Math.Min(this.picturePoint.X, 0), (int)((base.Width - scaledWidth) / ((base.Width > scaledWidth) ? 2f : 1f))), Math.Max(Math.Min(this.picturePoint.Y, 0), (int)((base.Height - scaledHeight) / ((base.Height > scaledHeight) ? 2f : 1f))));
                // Translate prepends, so it runs in image units before scaling; dividing by zoom
                // makes the net shift equal picturePoint in pixels, e.g. zoom 2 with X -100
                // translates -50, which is drawn at -100.
                Matrix matrix = new Matrix(this.zoom, 0f, 0f, this.zoom, 0f, 0f);
                matrix.Translate(((float)this.picturePoint.X) / this.zoom, ((float)this.picturePoint.Y) / this.zoom);
                e.Graphics.Transform = matrix;
                e.Graphics.InterpolationMode = this.interpolationMode;
                // The image is drawn at full size at the origin; the transform does the scaling
                // and panning.
                e.Graphics.DrawImage(this.image, new Rectangle(0, 0, this.image.Width, this.image.Height), 0, 0, this.image.Width, this.image.Height, GraphicsUnit.Pixel);
                base.OnPaint(e);
            }
        }

        private void ZoomPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // New offset is the offset at press time plus how far the mouse has moved since
                // then, e.g. a press at x 10 and a move to x 40 adds 30.
                this.picturePoint = new Point((this.picturePointAtMouseDownPoint.X + e.Location.X) - this.mouseDownPoint.X, (this.picturePointAtMouseDownPoint.Y + e.Location.Y) - this.mouseDownPoint.Y);
                this.OnVisibleAreaChanged(this, EventArgs.Empty);
                base.Invalidate();
            }
        }

        private void ZoomPictureBox_MouseWheel(object sender, MouseEventArgs e)
        {
            // A positive delta steps in and a zero or negative delta steps out; VisibleAreaChanged
            // fires even when zoom was already at a limit.
            this.Zoom = Math.Min(this.maximumZoom, Math.Max(this.minimumZoom, this.Zoom + ((e.Delta > 0) ? this.zoomSteps : -this.zoomSteps)));
            this.OnVisibleAreaChanged(this, EventArgs.Empty);
        }

        public override void Fit(AdvancedPictureBox.FitTypes fitType)
        {
        }
    }
}
