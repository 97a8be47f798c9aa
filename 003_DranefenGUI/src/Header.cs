/*
 * Draws a skinnable label that can be rotated or flipped. Named formats are parsed from the skin
 * XML into Headers, and one is picked by Style, falling back to a built-in default. OnPaint builds
 * a padded rectangle and sets a rotation for vertical or flipped text. It then fills and outlines
 * a rounded path and draws the shadow and text inset by the corner radius. The skin path and base
 * color can be inherited from a hosting SkinnedForm, and most property setters invalidate the
 * control so changes repaint at once.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml;
using Dranefen.General;
using Dranefen.GUI.Editors;

#endregion

namespace Dranefen.GUI {
    /// <summary>
    /// A resizeable label with a skinnable background and border.
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxItem(true)]
    public sealed class Header : BaseControl {
        private Orientation m_orientation = Orientation.Horizontal;
        private bool m_flipText;
        private string m_headerStyle = string.Empty;
        /// <summary>
        /// Stays empty, so DefaultSkinPath returns an empty string whenever the path is not
        /// inherited from a SkinnedForm.
        /// </summary>
        private string m_defaultSkinPath = string.Empty;
        private TextRenderingHint m_textRenderingHint = TextRenderingHint.ClearTypeGridFit;
        /// <summary>
        /// Fallback format returned by GetHeader when Style names no parsed format; it uses the
        /// shared Control.DefaultFont and enables the base color.
        /// </summary>
        private HeaderFormat m_defaultHeader = new HeaderFormat("Default", Control.DefaultFont, true);

        /// <summary>
        /// All header formats defined in the current skin definition.
        /// </summary>
        public Dictionary<string, HeaderFormat> Headers = new Dictionary<string, HeaderFormat>();

        /// <summary>
        /// Default initializer for the control.
        /// </summary>
        public Header() {

        }
        /// <summary>
        /// Path of the default skin for this control.
        /// </summary>
        /// <value>The default skin path.</value>
        protected override string DefaultSkinPath {
            get {
                // Inheriting only has an effect when the control sits on a SkinnedForm whose
                // Header path is non-empty; in every other case the control's own default path is
                // used.
                if (this.SkinType == SkinType.Inherit && this.FindForm() is SkinnedForm) {
                    SkinnedForm Form = (SkinnedForm)this.FindForm();
                    if (!string.IsNullOrEmpty(Form.SkinDesign.Header.Path)) {
                        return Form.SkinDesign.Header.Path;
                    }
                }
                return m_defaultSkinPath;
            }
        }

        /// <summary>
        /// Default color of the <see cref="HeaderFormat.UseBaseColor"/> enabled elements.
        /// </summary>
        /// <value>The default base color.</value>
        protected override Color DefaultBaseColor {
            get {
                // Color.Empty on the form's Header design means no color is set there, so the base
                // class default is used instead, as it is when the control is not inheriting.
                if (this.BaseColorType == SkinType.Inherit) {
                    // Get and use the color defined in the form
                    if (this.FindForm() is SkinnedForm) {
                        SkinnedForm Form = (SkinnedForm)this.FindForm();
                        if (Form.SkinDesign.Header.BaseColor != Color.Empty) {
                            return Form.SkinDesign.Header.BaseColor;
                        }
                    }
                }
                return base.DefaultBaseColor;
            }
        }

        /// <summary>
        /// The header to use as defined in the current skin.
        /// </summary>
        /// <value>The style.</value>
        [Editor(typeof(HeaderStyleEditor), typeof(UITypeEditor))]
        [DefaultValue("Default")]
        public string Style {
            // A null or empty stored style reads back as "Default", matching the DefaultValue
            // attribute, so clearing the property selects the default format.
            get { return (string.IsNullOrEmpty(this.m_headerStyle) ? "Default" : this.m_headerStyle); }
            set { this.m_headerStyle = value; this.Invalidate(); }
        }
        /// <summary>
        /// Text drawn through the control.
        /// </summary>
        /// <value>The text.</value>
        public override string Text {
            get { return base.Text; }
            set {
                base.Text = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Indicates whether the text is flipped 180 degrees.
        /// </summary>
        /// <value><c>true</c> if the text is flipped 180 degrees; otherwise, <c>false</c>.</value>
        [DefaultValue(false)]
        public bool FlipText {
            get { return this.m_flipText; }
            set { this.m_flipText = value; this.Invalidate(); }
        }

        /// <summary>
        /// Drawing orientation of the header, horizontal or vertical.
        /// </summary>
        /// <value>The orientation.</value>
        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation {
            get { return this.m_orientation; }
            set { this.m_orientation = value; this.Invalidate(); }
        }

        /// <summary>
        /// The current full header object.
        /// </summary>
        /// <value>The current header.</value>
        [Browsable(false)]
        public HeaderFormat CurrentHeader {
            // Looked up again on every access, so OnPaint repeats the dictionary search for each
            // field it reads; a Style with no matching format yields the default format.
            get { return GetHeader(Style); }
        }
        /// <summary>
        /// Indicates whether a shadow is drawn behind the text.
        /// </summary>
        /// <value><c>true</c> if the shadow is drawn; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ExpandedBoolean ShadowEnabled {
            // Hidden from the designer; the shadow that OnPaint draws is controlled by the current
            // format's ShadowEnabled instead.
            get { return base.ShadowEnabled; }
            set { base.ShadowEnabled = value; }
        }
        /// <summary>
        /// Quality to use in the text, comes with a performance penalty.
        /// </summary>
        /// <value>The text rendering hint.</value>
        [DefaultValue(TextRenderingHint.ClearTypeGridFit)]
        public TextRenderingHint TextRenderingHint {
            get { return this.m_textRenderingHint; }
            set { this.m_textRenderingHint = value; this.Invalidate(); }
        }
        /// <summary>
        /// Gets the <see cref="HeaderFormat"/> with the specified name.
        /// </summary>
        /// <returns>The named format, or the default format if it is not defined.</returns>
        private HeaderFormat GetHeader(string name) {
            // Uses the dictionary's default, case-sensitive comparer, so "default" and "Default"
            // are different keys.
            if (this.Headers.ContainsKey(name)) {
                return this.Headers[name];
            }
            return this.m_defaultHeader;
        }
        /// <summary>
        /// Paints the header based on the current skin definition.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e) {
            // Set before any drawing, so both the base painting and the text use this quality.
            e.Graphics.TextRenderingHint = this.m_textRenderingHint;

            // The base class painting only runs when the skin structure's normal Center element is
            // set.
            if (this.CurrentStructure.Normal.Center != null) {
                base.OnPaint(e);
            }

            // The padded area in control coordinates, e.g. a 100x30 control with Padding 4 on
            // every side gives (4, 4, 92, 22).
            Rectangle rect = new Rectangle(this.CurrentHeader.Padding.Left, this.CurrentHeader.Padding.Top, this.Width - this.CurrentHeader.Padding.Horizontal, this.Height - this.CurrentHeader.Padding.Vertical);

            Matrix Matrix = new Matrix();

            // Width and height are swapped because drawing happens in rotated coordinates, where
            // the text runs along the control's height; a 30x100 control with no padding gives a
            // 100x30 rectangle.
            if (this.Orientation == Orientation.Vertical) {
                int oldWidth = rect.Width;
                rect.Width = rect.Height;
                rect.Height = oldWidth;

                // Apply the clockwise (or counterclockwise) rotation
                if (this.FlipText) {
                    // Rotating by 90 degrees maps (x, y) to (-y, x), and the appended translation
                    // makes it (Width - y, x). The origin lands at the top-right corner and text
                    // reads from top to bottom.
                    Matrix.Rotate(90f, MatrixOrder.Append);
                    Matrix.Translate(this.Width, 0f, MatrixOrder.Append);
                    e.Graphics.Transform = Matrix;

                    rect.Y++;
                } else {
                    // Rotating by -90 degrees maps (x, y) to (y, -x), and the translation makes it
                    // (y, Height - x). The origin lands at the bottom-left corner and text reads
                    // from bottom to top.
                    Matrix.Rotate(-90f, MatrixOrder.Append);
                    Matrix.Translate(0f, this.Height, MatrixOrder.Append);
                    e.Graphics.Transform = Matrix;

                    rect.X++;
                }
            } else {
                if (this.FlipText) {
                    // Rotating by 180 degrees and translating maps (x, y) to (Width - x, Height -
                    // y), drawing everything upside down within the same bounds.
                    Matrix.Rotate(180f, MatrixOrder.Append);
                    Matrix.Translate(this.Width, this.Height, MatrixOrder.Append);
                    e.Graphics.Transform = Matrix;

                    rect.X++; rect.Y++;
                }
            }

            Matrix.Dispose();

            Rectangle drawRect = rect;
            
            // A pen is centered on the path, so insetting by half the border width and shrinking
            // by the full width keeps the stroke inside rect. For example, BorderWidth 3 moves X
            // and Y by 1 (integer division) and reduces the size by 3.
            drawRect.X += this.CurrentHeader.BorderWidth / 2;
            drawRect.Y += this.CurrentHeader.BorderWidth / 2;
            drawRect.Width -= this.CurrentHeader.BorderWidth;
            drawRect.Height -= this.CurrentHeader.BorderWidth;

            GraphicsPath Path = Geometry.GetRoundedRectangle(drawRect, this.CurrentHeader.BorderRadius);

            // Fill the background
            if (this.CurrentHeader.BackColor != Color.Empty) {
                if (this.CurrentHeader.UseBaseColor) {
                    e.Graphics.FillPath(new SolidBrush(this.BaseColor), Path);
                }

                if (this.CurrentHeader.BackColor2 != Color.Empty) { // Gradient Background
                    // The gradient rectangle is the control's client area for horizontal drawing.
                    // Vertical drawing uses the swapped size so the gradient spans the rotated
                    // coordinate space.
                    if (this.Orientation == Orientation.Horizontal) {
                        e.Graphics.FillPath(new LinearGradientBrush(this.ClientRectangle, this.CurrentHeader.BackColor, this.CurrentHeader.BackColor2, this.CurrentHeader.GradientAngle, true), Path);
                    } else {
                        e.Graphics.FillPath(new LinearGradientBrush(new Rectangle(0, 0, this.Height, this.Width), this.CurrentHeader.BackColor, this.CurrentHeader.BackColor2, this.CurrentHeader.GradientAngle, true), Path);
                    }
                } else { // Fill with background
                    e.Graphics.FillPath(new SolidBrush(this.CurrentHeader.BackColor), Path);
                }
            }
            // Skin border
            if (this.CurrentHeader.BorderWidth > 0) {
                if (this.CurrentHeader.UseBaseColor) {

                    using (Pen Pen = new Pen(new SolidBrush(this.BaseColor), this.CurrentHeader.BorderWidth)) {
                        e.Graphics.DrawPath(Pen, Path);
                    }
                }
                using (Pen Pen = new Pen(new SolidBrush(this.CurrentHeader.BorderColor), this.CurrentHeader.BorderWidth)) {
                    e.Graphics.DrawPath(Pen, Path);
                }
            }

            // The text area shrinks by the radius on every side so text stays clear of the rounded
            // corners. For example, (4, 4, 92, 22) with radius 5 becomes (9, 9, 82, 12). The
            // border-inset drawRect is not used here.
            rect.Width -= (this.CurrentHeader.BorderRadius * 2);
            rect.Height -= (this.CurrentHeader.BorderRadius * 2);
            rect.X += this.CurrentHeader.BorderRadius;
            rect.Y += this.CurrentHeader.BorderRadius;

            Path.Dispose();

            // When padding and radius leave no room, painting ends after the background and
            // border, and neither shadow nor text is drawn.
            if (rect.Width <= 0 || rect.Height <= 0) {
                return;
            }

            // Draw the shadow
            if (this.CurrentHeader.ShadowEnabled) {

                // The shadow copy is drawn at the offset and the rectangle is moved back so the
                // real text lands in its original place. The default offset is (1, 1) in black at
                // alpha 50.
                rect.X += this.CurrentHeader.ShadowOffset.X;
                rect.Y += this.CurrentHeader.ShadowOffset.Y;
                e.Graphics.DrawString(this.Text, this.CurrentHeader.Font, new SolidBrush(this.CurrentHeader.ShadowColor), rect, this.TextFormat);
                rect.X -= this.CurrentHeader.ShadowOffset.X;
                rect.Y -= this.CurrentHeader.ShadowOffset.Y;
            }
            // Draw the text
            if (this.CurrentHeader.UseBaseColor) {
                e.Graphics.DrawString(this.Text, this.CurrentHeader.Font, new SolidBrush(this.BaseColor), rect, this.TextFormat);
            }

            e.Graphics.DrawString(this.Text, this.CurrentHeader.Font, new SolidBrush(this.ForeColor), rect, this.TextFormat);
        }
        /// <summary>
        /// Updates the skin of the control.
        /// </summary>
        public override void UpdateSkin() {
            // Repaints after the base class has applied the new skin.
            base.UpdateSkin();
            this.Invalidate();
        }
        protected override void Dispose(bool disposing) {
            // Each parsed format releases its font, skipping null entries, and then the dictionary
            // reference is dropped. The default format is not in this dictionary.
            if (disposing && this.Headers != null) {
                foreach (KeyValuePair<string, HeaderFormat> entry in this.Headers) {
                    if (entry.Value == null) {
                        continue;
                    }

                    entry.Value.Dispose();
                }
                this.Headers = null;
            }
            base.Dispose(disposing);
        }
        protected override void ReadTypeData(XmlNode typeData) {
            // Only CHeader children are handled, and every other element is ignored; each CHeader
            // found replaces all formats read before it.
            for (XmlNode node = typeData.FirstChild; node != null; node = node.NextSibling) {
                switch (node.Name) {
                    case "CHeader":
                        parseHeader(node);
                        break;
                }
            }
        }
        private void parseHeader(XmlNode node) {
            // Emptied first so a reloaded skin does not merge with or collide against the previous
            // formats.
            this.Headers.Clear();

            for (XmlNode childNode = node.FirstChild; childNode != null; childNode = childNode.NextSibling) {
                switch (childNode.Name) {
                    case "Format":
                        // Each Format element needs a Name attribute, and names must be unique
                        // because Dictionary.Add throws on a duplicate key.
                        string formatName = childNode.Attributes["Name"].InnerText;
                        HeaderFormat formatCurrent = new HeaderFormat(formatName);

                        // The format is filled in before it is added, so a parse exception leaves
                        // it out of Headers.
                        parseFormat(childNode, formatCurrent);
                        this.Headers.Add(formatName, formatCurrent);
                        break;
                }
            }
        }
        /// <summary>
        /// Unknown elements are skipped. int.Parse and float.Parse use the current culture and
        /// throw on malformed text, and RoundRadius in the XML sets BorderRadius.
        /// </summary>
        private void parseFormat(XmlNode node, HeaderFormat format) {
            for (XmlNode childNode = node.FirstChild; childNode != null; childNode = childNode.NextSibling) {
                switch (childNode.Name) {
                    case "BackColor":
                        format.BackColor = Conversions.ParseColor(childNode.InnerText);
                        break;
                    case "BackColor2":
                        format.BackColor2 = Conversions.ParseColor(childNode.InnerText);
                        break;
                    case "BorderColor":
                        format.BorderColor = Conversions.ParseColor(childNode.InnerText);
                        break;
                    case "BorderWidth":
                        format.BorderWidth = int.Parse(childNode.InnerText);
                        break;
                    case "Font":
                        // The Font element sets both the font and ForeColor of the format by
                        // reference, which works because HeaderFormat exposes them as plain
                        // fields.
                        ReadFontData(childNode, ref format.Font, ref format.ForeColor);
                        break;
                    case "GradientAngle":
                        format.GradientAngle = float.Parse(childNode.InnerText);
                        break;
                    case "Padding":
                        format.Padding = Conversions.ParsePadding(childNode.InnerText);
                        break;
                    case "RoundRadius":
                        format.BorderRadius = int.Parse(childNode.InnerText);
                        break;
                    case "Shadow":
                        parseShadow(childNode, format);
                        break;
                    case "UseBaseColor":
                        // Only the exact text "True" enables it, so "true" or "1" turns the base
                        // color off.
                        format.UseBaseColor = (childNode.InnerText == "True" ? true : false);
                        break;
                }
            }
        }
        private void parseShadow(XmlNode node, HeaderFormat format) {
            // Here continue has the same effect as break, since nothing follows the switch inside
            // the loop.
            for (XmlNode childNode = node.FirstChild; childNode != null; childNode = childNode.NextSibling) {
                switch (childNode.Name) {
                    case "ShadowEnabled":
                        // As with UseBaseColor, only the exact text "True" enables the shadow.
                        if (childNode.InnerText == "True") {
                            format.ShadowEnabled = true;
                        } else {
                            format.ShadowEnabled = false;
                        }
                        continue;
                    case "ShadowOffset":
                        format.ShadowOffset = Conversions.ParsePoint(childNode.InnerText);
                        continue;
                    case "ShadowColor":
                        format.ShadowColor = Conversions.ParseColor(childNode.InnerText);
                        continue;
                }
            }
        }
        /// <summary>
        /// One named look for the header. Its defaults give no background, a zero-width translucent
        /// black border, no corner radius, the shared default font, and a shadow at (1, 1).
        /// </summary>
        [Serializable]
        public sealed class HeaderFormat : IDisposable {
            public Color BackColor = Color.Empty;
            public Color BackColor2 = Color.Empty;
            public Color BorderColor = Color.FromArgb(100, Color.Black);
            public int BorderWidth;
            public Font Font = Control.DefaultFont;
            public Color ForeColor = Color.Empty;
            public float GradientAngle;
            public string Name = "Default";
            public Padding Padding = new Padding(0);
            public int BorderRadius;
            public bool ShadowEnabled = true;
            public Point ShadowOffset = new Point(1, 1);
            public Color ShadowColor = Color.FromArgb(50, Color.Black);
            public bool UseBaseColor = true;

            public HeaderFormat() {
            }

            public HeaderFormat(string name) {
                this.Name = name;
            }

            /// <summary>
            /// Chains to the name constructor and then overrides the font and base color flag,
            /// which is how the built-in default format is made.
            /// </summary>
            public HeaderFormat(string name, Font font, bool useBaseColor)
                : this(name) {
                this.UseBaseColor = useBaseColor;
                this.Font = font;
            }

            public override string ToString() {
                return this.Name;
            }

            public void Dispose() {
                // The shared Control.DefaultFont is left alone, so disposing a format that still
                // uses it does not affect other controls.
                if (this.Font != null && !object.ReferenceEquals(this.Font, Control.DefaultFont)) {
                    this.Font.Dispose();
                }
            }
        }
    }
}
