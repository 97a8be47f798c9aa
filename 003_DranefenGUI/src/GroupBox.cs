/*
 * Draws a panel with a rounded border whose top edge runs through the middle of a caption band,
 * with the Text painted on that edge over a BackColor patch. Geometry and pens are cached:
 * measurement rebuilds the border path and an offset shadow path from ClientRectangle, Margin,
 * caption height, radius, thickness and shadow offset, and border copies colours and thickness
 * into the two pens; both end by invalidating. Property setters call whichever of the two their
 * value feeds, or just Invalidate when the value is read only at paint time. OnPaint strokes the
 * cached paths, measures the caption, clips it to the width between the rounded corners and draws
 * it, optionally with a shadow. Caption colour is resolved at paint time from CaptionColorType, a
 * custom colour, or a containing SkinnedForm.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.ComponentModel;

using Dranefen.General;

namespace Dranefen.GUI
{
    public sealed class GroupBox : Panel
    {
        #region Shared

        /// <summary>
        /// Bold caption font created per instance; CaptionFont falls back to it while no font is
        /// set, and Dispose releases it.
        /// </summary>
        private readonly Font __sharedCaptionFont = new Font ( "Segoe UI", 8.25f, FontStyle.Bold );

        #endregion

        #region Attributes

        private Font __captionFont;
        /// <summary>
        /// Outline offset by BorderShadowOffset, stroked with the shadow pen behind the border only
        /// when BorderShadowed is true; rebuilt by measurement.
        /// </summary>
        private GraphicsPath __bodyPath = new GraphicsPath ();
        /// <summary>
        /// Rounded outline the border pen strokes; rebuilt by measurement whenever size, margin or
        /// a geometry property changes.
        /// </summary>
        private GraphicsPath __borderPath = new GraphicsPath ();

        private Pen __borderShadowPen = new Pen ( Color.LightGray );
        private StringFormat __stringFormat = new StringFormat ();

        private Color __captionColor = Color.Black;
        /// <summary>
        /// Height of the caption band; measurement drops the border's top edge by half of it so the
        /// caption text is centred on that edge.
        /// </summary>
        private Int32 __captionHeight = 10;
        private Int32 __borderRadius = 5;

        private Color __borderColor = Color.LightGray;
        private Int32 __borderThickness = 1;
        /// <summary>
        /// Colour and width are copied in by border(), so this initial black is replaced in the
        /// constructor by BorderColor.
        /// </summary>
        private Pen __borderPen = new Pen ( Color.Black );

        private TextRenderingHint __textRenderingHint = TextRenderingHint.ClearTypeGridFit;
        private Int32 __captionLeftMargin = 5;
        private Int32 __captionRightMargin = 0;
        private Boolean __borderShadowed = false;

        private Color __borderShadowColor = Color.FromArgb ( 50, Color.Black );
        /// <summary>
        /// Shifts the shadow body path right and down; when BorderShadowed is set, measurement also
        /// shrinks the border by this amount so the shadow stays inside the client area.
        /// </summary>
        private Point __controlShadowPoint = new Point ( 1, 1 );
        private Boolean __captionShadowed = false;

        private Color __mCaptionShadowColor = Color.FromArgb ( 50, Color.Black );
        private Point __mCaptionShadowPoint = new Point ( 1, 1 );

        private SkinType __mcaptionColorType = SkinType.Inherit;

        private StringTrimming __mTextTrimming = StringTrimming.Character;
        #endregion

        #region C & D

        public GroupBox ()
            : base ()
        {
            SetStyle ( ControlStyles.ResizeRedraw       //Control redraw itself when resized.
                | ControlStyles.AllPaintingInWmPaint    //The control ignores the WM_ERASEBKGND window message to reduce flicker.
                | ControlStyles.OptimizedDoubleBuffer,  //Paint via a buffer.
                             true );

            // Pens are coloured and paths built before the first paint; measurement runs again on
            // every resize since the paths depend on ClientRectangle.
            border ();
            measurement ();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns the containing SkinnedForm's BasicBaseColor only when the type is Inherit and
        /// that colour is set; every other case, including no form or a form of another type, gives
        /// black.
        /// </summary>
        private Color smartGroupBoxColor ()
        {
            if (__mcaptionColorType == SkinType.Inherit && this.FindForm () is SkinnedForm)
            {
                SkinnedForm f = ( SkinnedForm ) this.FindForm ();

                if (f.SkinDesign.BasicBaseColor != Color.Empty)
                {
                    return f.SkinDesign.BasicBaseColor;
                }
            }

            return Color.Black;
        }

        #endregion

        #region Properties

        [DefaultValue ( typeof ( Font ), "Tahoma, 8.25pt, style=Bold" )]
        public Font CaptionFont
        {
            get
            {
                // A null field, at start or after setting null, falls back to the per-instance
                // bold font.
                if (__captionFont == null)
                {
                    __captionFont = __sharedCaptionFont;
                }

                return this.__captionFont;
            }
            set
            {
                this.__captionFont = value;
                Invalidate ();
            }
        }

        [DefaultValue ( typeof ( Color ), "50,50,50" )]
        public Color CaptionColor
        {
            get
            {
                // Custom with a set colour returns that colour; Custom with Color.Empty and every
                // other type go through smartGroupBoxColor, which for any type other than Inherit
                // yields black.
                switch (CaptionColorType)
                {
                    case SkinType.Custom:
                        if (this.__captionColor != Color.Empty)
                        {
                            return this.__captionColor;
                        }
                        else
                        {
                            return smartGroupBoxColor ();
                        }
                }

                return smartGroupBoxColor ();
            }
            set
            {
                this.__captionColor = value;
                Invalidate ();
            }
        }

        [DefaultValue ( 10 )]
        public Int32 CaptionHeight
        {
            get { return this.__captionHeight; }
            set
            {
                this.__captionHeight = value;
                // Caption height moves the border's top edge, so the paths are rebuilt, not just
                // repainted.
                measurement ();
            }
        }

        [DefaultValue ( 5 )]
        public Int32 BorderRadius
        {
            get { return this.__borderRadius; }
            set
            {
                this.__borderRadius = value;
                measurement ();
            }
        }

        [DefaultValue ( typeof ( Color ), "LightGray" )]
        public Color BorderColor
        {
            get { return this.__borderColor; }
            set
            {
                this.__borderColor = value;
                // The colour lives in the pen, so the pen is updated before repainting.
                border ();
            }
        }

        [DefaultValue ( 1 )]
        public Int32 BorderThickness
        {
            get { return this.__borderThickness; }
            set
            {
                this.__borderThickness = value;
                // Thickness sets both pen widths and the half-thickness inset of the paths, so
                // both caches are rebuilt.
                border ();
                measurement ();
            }
        }

        [DefaultValue ( 5 )]
        public Int32 CaptionLeftMargin
        {
            get { return this.__captionLeftMargin; }
            set
            {
                this.__captionLeftMargin = value;
                Invalidate ();
            }
        }

        [DefaultValue ( 0 )]
        public Int32 CaptionRightMargin
        {
            get { return this.__captionRightMargin; }
            set
            {
                this.__captionRightMargin = value;
                Invalidate ();
            }
        }

        [DefaultValue ( false )]
        public Boolean BorderShadowed
        {
            get { return this.__borderShadowed; }
            set
            {
                this.__borderShadowed = value;
                // Only repaints; the paths keep their current shape, including whether measurement
                // subtracted the shadow offset, until measurement next runs.
                Invalidate ();
            }
        }

        [DefaultValue ( typeof ( Color ), "50, 0, 0, 0" )]
        public Color BorderShadowColor
        {
            get { return this.__borderShadowColor; }
            set
            {
                this.__borderShadowColor = value;
                border ();
            }
        }

        [DefaultValue ( typeof ( Point ), "1, 1" )]
        public Point BorderShadowOffset
        {
            get { return this.__controlShadowPoint; }
            set
            {
                this.__controlShadowPoint = value;
                measurement ();
            }
        }

        [DefaultValue ( false )]
        public Boolean CaptionShadowed
        {
            get { return this.__captionShadowed; }
            set
            {
                this.__captionShadowed = value;
                Invalidate ();
            }
        }

        [DefaultValue ( typeof ( Color ), "50, 0, 0, 0" )]
        public Color CaptionShadowColor
        {
            get { return this.__mCaptionShadowColor; }
            set
            {
                this.__mCaptionShadowColor = value;
                Invalidate ();
            }
        }

        [DefaultValue ( typeof ( Point ), "1, 1" )]
        public Point CaptionShadowOffset
        {
            get { return this.__mCaptionShadowPoint; }
            set
            {
                this.__mCaptionShadowPoint = value;
                Invalidate ();
            }
        }

        [DefaultValue ( SkinType.Inherit )]
        public SkinType CaptionColorType
        {
            get { return this.__mcaptionColorType; }
            set
            {
                this.__mcaptionColorType = value;
                Invalidate ();
            }
        }

        [DefaultValue ( StringTrimming.Character )]
        public StringTrimming TextTrimming
        {
            get { return this.__mTextTrimming; }
            set
            {
                this.__mTextTrimming = value;
                // OnPaint passes this StringFormat to DrawString, so the trimming takes effect
                // when the caption box is narrowed to fit the width.
                this.__stringFormat.Trimming = value;
                Invalidate ();
            }
        }

        [DefaultValue ( typeof ( TextRenderingHint ), "ClearTypeGridFit" )]
        public TextRenderingHint TextRenderingHint
        {
            get { return this.__textRenderingHint; }
            set
            {
                this.__textRenderingHint = value;
                Invalidate ();
            }
        }

        /// <summary>
        /// These attributes make Text visible and serialized in the designer, where the caption is
        /// edited.
        /// </summary>
        [Bindable ( true ), DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible )]
        [Browsable ( true ), EditorBrowsable ( EditorBrowsableState.Always )]
        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // The caption is drawn by OnPaint, so new text needs a repaint.
                base.Text = value;
                this.Invalidate ();
            }
        }

        #endregion

        #region Events

        protected override void OnMarginChanged ( EventArgs e )
        {
            // measurement insets the paths by Margin, so they are rebuilt on any margin change.
            this.measurement ();
        }

        protected override void OnPaint ( PaintEventArgs pevent )
        {
            pevent.Graphics.TextRenderingHint = this.__textRenderingHint;
            pevent.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            if (this.__borderShadowed)
            {
                // The shadow is drawn first so the border stroke lies over it.
                pevent.Graphics.DrawPath ( this.__borderShadowPen, this.__bodyPath );
            }

            pevent.Graphics.DrawPath ( this.__borderPen, this.__borderPath );

            // The size is rounded up so the backing rectangle fully covers the measured text.
            SizeF ss = pevent.Graphics.MeasureString ( this.Text, this.CaptionFont );
            Size s = new Size ( ( Int32 ) Math.Ceiling ( ss.Width ), ( Int32 ) Math.Ceiling ( ss.Height ) );

            // Caption box example: radius 5, left margin 5, caption height 10, text height 14,
            // Margin.Top 3 and client width 200 give X 10, Y 5 - 7 + 3 = 1, and a width limit of
            // 200 - 10 - 5 = 185.
            Rectangle b = new Rectangle ();
            b.X = this.__borderRadius + this.__captionLeftMargin;
            b.Y = ( Int32 ) (( ( this.__captionHeight * 0.5f ) - ( s.Height * 0.5f )) + this.Margin.Top);
            Int32 mw = ( this.ClientRectangle.Width - ( this.__borderRadius * 2 ) ) - ( this.__captionLeftMargin + this.__captionRightMargin );

            // Text wider than the limit is clipped to it and trimmed by the StringFormat; a zero
            // or negative limit, or empty text with no height, skips the caption entirely.
            b.Width = ( ( s.Width < mw ) ? s.Width : mw );
            b.Height = s.Height;

            if (( b.Width > 0 ) && ( b.Height > 0 ))
            {
                // Filling with BackColor hides the border line behind the caption so the text
                // appears to interrupt the top edge.
                pevent.Graphics.FillRectangle ( new SolidBrush ( this.BackColor ), b );

                if (this.__captionShadowed)
                {
                    b.X += this.__mCaptionShadowPoint.X;
                    b.Y += this.__mCaptionShadowPoint.Y;
                    pevent.Graphics.DrawString ( this.Text, this.CaptionFont, new SolidBrush ( this.__mCaptionShadowColor ), b, this.__stringFormat );
                    // Restores the box so the main text is drawn at the unshifted position over
                    // its shadow.
                    b.X -= this.__mCaptionShadowPoint.X;
                    b.Y -= this.__mCaptionShadowPoint.Y;
                }

                pevent.Graphics.DrawString ( this.Text, this.CaptionFont, new SolidBrush ( this.CaptionColor ), b, this.__stringFormat );
            }
        }

        protected override void OnResize ( EventArgs eventargs )
        {
            base.OnResize ( eventargs );
            // The paths depend on ClientRectangle, so they are rebuilt after the base resize
            // handling.
            this.measurement ();
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Releases the paths, string format, caption font and border pen created by this control.
        /// </summary>
        protected override void Dispose ( Boolean disposing )
        {
            if (disposing)
            {
                if (this.__bodyPath != null)
                {
                    this.__bodyPath.Dispose ();
                }
                if (this.__borderPath != null)
                {
                    this.__borderPath.Dispose ();
                }
                if (this.__stringFormat != null)
                {
                    this.__stringFormat.Dispose ();
                }
                if (this.__sharedCaptionFont != null)
                {
                    this.__sharedCaptionFont.Dispose ();
                }
                if (this.__borderPen != null)
                {
                    this.__borderPen.Dispose ();
                }
            }

            base.Dispose ( disposing );
        }

        #endregion

        #region Methods

        private void measurement ()
        {
            // Example with a 200 by 100 client area, caption height 10, thickness 1 and Margin 3
            // on every side: width 199 then 192, height 94 then 87, X 3, Y 5 then 8, giving a
            // border rectangle at (3, 8) of 192 by 87.
            Rectangle rect = ClientRectangle;
            rect.Width -= ( Int32 )(1);
            // The top half of the caption band lies above the border, so it comes off the height
            // and is added to Y.
            rect.Height -= ( Int32 ) ( this.__captionHeight * 0.5f ) + 1;
            rect.Y += ( Int32 ) ( this.__captionHeight * 0.5f );
            // Half the thickness, truncated, insets the rectangle so the pen stroke centred on the
            // path stays inside the control; thickness 1 truncates to 0.
            rect.X += this.Margin.Left + (Int32)(this.__borderThickness * 0.5f);
            rect.Y += this.Margin.Top + (Int32)(this.__borderThickness * 0.5f);
            rect.Width -= this.Margin.Horizontal + this.__borderThickness;
            rect.Height -= ( this.Margin.Vertical + this.__borderThickness );

            if (this.__borderShadowed)
            {
                rect.Width -= this.__controlShadowPoint.X;
                rect.Height -= this.__controlShadowPoint.Y;
            }

            // The border uses the rectangle before shifting; the body path is the same rectangle
            // moved by the shadow offset, built even when no shadow is shown.
            this.__borderPath = Geometry.GetRoundedRectangle ( rect, this.__borderRadius );
            rect.X += this.__controlShadowPoint.X;
            rect.Y += this.__controlShadowPoint.Y;
            this.__bodyPath = Geometry.GetRoundedRectangle ( rect, this.__borderRadius );

            Invalidate ();
        }

        private void border ()
        {
            this.__borderPen.Color = this.__borderColor;
            // Both pens share the thickness, so the shadow outline matches the border stroke
            // width.
            this.__borderPen.Width = this.__borderShadowPen.Width = this.__borderThickness;
            this.__borderShadowPen.Color = this.__borderShadowColor;

            Invalidate ();
        }

        #endregion
    }
}
