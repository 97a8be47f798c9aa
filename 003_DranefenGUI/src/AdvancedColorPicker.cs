/*
 * A user control for editing one color through several views kept in step: a saturation/brightness
 * palette, a hue strip, RGB and opacity boxes, HSV boxes, an ARGB hex box, and a swatch comparing
 * the current color with the original one. Each input handler builds a color from its own view and
 * stores it through SetColorInternal, which recomputes the cached HSV and raises
 * SelectedColorChanged. The handler then rewrites the other views. While views are written from
 * code, the shared updating flag makes their change events return early instead of feeding back.
 * Paths that can move the hue rebuild the palette bitmap from the cached hue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Globalization;
using Dranefen.Imaging;
using Dranefen.General;

namespace Dranefen.GUI
{
    [DefaultEvent("SelectedColorChanged")]
    public class AdvancedColorPicker : UserControl
    {
        public AdvancedColorPicker()
        {
            InitializeComponent();
            // Tiled behind the swatch only when a shown color is translucent.
            notchBrush = new TextureBrush(Properties.Resources.NotchPattern);
        }

        /// <summary>
        /// Starts as a 1x1 bitmap, so UpdatePalette can dispose the previous bitmap without a null
        /// check.
        /// </summary>
        Bitmap paletteBitmap = new Bitmap(1, 1);
        bool updating = false;
        /// <summary>
        /// Keeps the value last assigned through Color, with its alpha intact even when
        /// transparency is off. Clicking the swatch restores it.
        /// </summary>
        Color originalColor = Color.Empty;
        Color currentColor = Color.Empty;
        /// <summary>
        /// Cached HSV: hue in degrees, saturation and brightness as 0..1 fractions that the boxes
        /// show as percentages.
        /// </summary>
        double hsvHue, hsvSaturation, hsvBrightness;
        TextureBrush notchBrush;
        bool allowTransparency = true;

        public Color Color
        {
            get { return currentColor; }
            set
            {
                // With transparency off, a translucent value never equals the stored opaque color,
                // so assigning it again repeats the refresh and the event.
                if (currentColor != value)
                {
                    originalColor = value;
                    if (allowTransparency) currentColor = value;
                    else currentColor = Color.FromArgb(255, value);
                    OldColor.Invalidate();
                    // HSV must be recomputed before UpdateAll, because UpdateHsvFields reads the
                    // cache and UpdatePickers reads the boxes it fills.
                    ComputeHsv();
                    UpdateAll();
                    UpdatePalette();
                    OnSelectedColorChanged(this, EventArgs.Empty);
                }
            }
        }

        [DefaultValue(true)]
        public bool AllowColorTransparency
        {
            get { return allowTransparency; }
            set
            {
                if (allowTransparency != value)
                {
                    // Forcing the opacity box to 255 fires Num_ValueChanged, which makes the
                    // current color opaque and raises the change event.
                    if (!value) Opacity.Value = 255;
                    Opacity.Visible = label12.Visible = value;
                    allowTransparency = value;
                }
            }
        }

        void UpdateAll()
        {
            if (updating) return;
            UpdateRgbFields();
            UpdateHexField();
            UpdateHsvFields();
            UpdatePickers();
        }

        void UpdateHsvFields()
        {
            UpdateHsvFields(true);
        }

        /// <summary>
        /// The palette handler passes false, so the hue box keeps its value while only saturation
        /// and brightness move.
        /// </summary>
        void UpdateHsvFields(bool includeHue)
        {
            updating = true;
            if (includeHue)
                NumDegrees.Value = (decimal)(int)Math.Round(hsvHue);
            Saturation.Value = (decimal)(int)Math.Round(hsvSaturation * 100D);
            BrightnessN.Value = (decimal)(int)Math.Round(hsvBrightness * 100D);
            updating = false;
        }

        void UpdateRgbFields()
        {
            updating = true;
            Red.Value = currentColor.R;
            Green.Value = currentColor.G;
            Blue.Value = currentColor.B;
            Opacity.Value = currentColor.A;
            updating = false;
        }

        void UpdateHexField()
        {
            updating = true;
            // Formats as AARRGGBB. For example, opaque red gives FFFF0000.
            HEX.Text = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}",
                currentColor.A, currentColor.R, currentColor.G, currentColor.B);
            updating = false;
        }

        /// <summary>
        /// Maps box values onto 0..255 picker coordinates. Hue 180 gives 127.5, rounded to 128.
        /// Brightness is inverted, so 100% sits at y 0 and 0% at y 255.
        /// </summary>
        void UpdatePickers()
        {
            updating = true;
            int NewH = (int)Math.Round((decimal)(NumDegrees.Value
                / 360.0m * 255.0m));
            int NewS = (int)Math.Round(
                (float)Saturation.Value / 100.0f * 255);
            int NewV = (int)Math.Round(
                (1.0f - (float)BrightnessN.Value / 100.0f) * 255);
            PalettePicker.PickColor(new Point(NewS, NewV));
            HuePicker.PickColor(new Point(NewH, 0));
            updating = false;
        }

        void ComputeHsv()
        {
            ImagingHelpers.ColortoHSV(currentColor, ref hsvHue, ref hsvSaturation, ref hsvBrightness);
            // Wraps hue above 359 to 0, so rounding in UpdateHsvFields never exceeds the hue box
            // maximum of 359. For example, 359.5 becomes 0.
            if (hsvHue > 359) hsvHue = 0;
        }

        void SetColorInternal(Color c)
        {
            currentColor = c;
            OldColor.Invalidate();
            ComputeHsv();
            OnSelectedColorChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Layers white, then a horizontal fade into the pure hue, then a vertical fade into black.
        /// The left edge runs white to black, and the top right corner is the full hue.
        /// </summary>
        void UpdatePalette()
        {
            // Frees the old bitmap before the picker is given its replacement.
            Memory.DisposeObject(this.paletteBitmap);
            Color C = ImagingHelpers.HSVtoColor(this.hsvHue, 1, 1);
            paletteBitmap = new Bitmap(this.PalettePicker.Width, this.PalettePicker.Height);
            using (Graphics g = Graphics.FromImage(paletteBitmap))
            {
                g.CompositingQuality = CompositingQuality.AssumeLinear;
                LinearGradientBrush bv = new LinearGradientBrush(
                    new Rectangle(0, 0, 255, 255),
                    Color.Transparent, Color.Black, LinearGradientMode.Vertical);
                LinearGradientBrush bw = new LinearGradientBrush(
                    new Rectangle(0, 0, 255, 255),
                    Color.Transparent, C, LinearGradientMode.Horizontal);
                g.FillRectangle(Brushes.White, this.PalettePicker.ClientRectangle);
                g.FillRectangle(bw, this.PalettePicker.ClientRectangle);
                g.FillRectangle(bv, this.PalettePicker.ClientRectangle);

                bv.Dispose();
                bw.Dispose();
            }
            this.PalettePicker.CustomPalette = paletteBitmap;
        }

        /// <summary>
        /// Handles the RGB and opacity boxes. A change to opacity alone leaves the hue as it was,
        /// so the palette rebuild is skipped.
        /// </summary>
        private void Num_ValueChanged(object sender, EventArgs e)
        {
            if (updating) return;
            SetColorInternal(Color.FromArgb(
                (int)Opacity.Value, (int)Red.Value,
                (int)Green.Value, (int)Blue.Value));
            UpdateHsvFields();
            UpdatePickers();
            UpdateHexField();
            if (sender == Opacity) return;
            UpdatePalette();
        }

        private void HSV_ValueChanged(object sender, EventArgs e)
        {
            if (updating) return;
            Color C = Color.FromArgb((int)(byte)Opacity.Value,
                ImagingHelpers.HSVtoColor((float)NumDegrees.Value,
                (float)Saturation.Value / 100.0f,
                (float)BrightnessN.Value / 100.0f));
            SetColorInternal(C);
            // The cached hue is overwritten with the box value, because the hue recomputed from
            // the 8-bit color can differ after rounding.
            hsvHue = (double)NumDegrees.Value;
            UpdatePickers();
            UpdateRgbFields();
            UpdateHexField();
            if (sender == NumDegrees) UpdatePalette();
        }

        /// <summary>
        /// The hex box is not reformatted while the user types. Any text that fails to parse, such
        /// as an empty or partial entry or more than eight digits, is ignored, and the color stays
        /// as it was.
        /// </summary>
        private void HEX_TextChanged(object sender, EventArgs e)
        {
            if (updating) return;
            string text = HEX.Text;
            try
            {
                // HexNumber parsing lets eight digits of FF alpha wrap to a negative int, which
                // FromArgb reads back as ARGB bits. Six digits such as FF0000 leave alpha at 0, so
                // with transparency allowed they give fully transparent red.
                int value = int.Parse(text, NumberStyles.HexNumber);
                if (allowTransparency)
                    SetColorInternal(Color.FromArgb(value));
                else
                    SetColorInternal(Color.FromArgb(255, Color.FromArgb(value)));
                UpdateRgbFields();
                UpdateHsvFields();
                UpdatePickers();
            }
            catch
            {
            }
        }

        private void HuePicker_PickedLocationChanged(object sender, EventArgs e)
        {
            if (updating) return;
            // Converts strip position to degrees: X 128 gives 128 / 256 * 360 = 180.
            float hueValue = HuePicker.PickedLocation.X / 256f * 360f;
            SetColorInternal(Color.FromArgb((int)Opacity.Value,
                ImagingHelpers.SetHue(currentColor, hueValue)));
            hsvHue = hueValue;
            // Writes only the hue box under the guard, so the saturation and brightness boxes keep
            // their values.
            updating = true;
            NumDegrees.Value = (decimal)(int)Math.Round((double)hueValue);
            updating = false;
            UpdateRgbFields();
            UpdateHexField();
            UpdatePalette();
        }

        private void PalettePicker_PickedLocationChanged(object sender, EventArgs e)
        {
            if (updating) return;
            // The color is read from the palette bitmap, and its alpha is replaced by the opacity
            // box value.
            SetColorInternal(Color.FromArgb((int)Opacity.Value, PalettePicker.PickedColor));
            UpdateRgbFields();
            UpdateHexField();
            UpdateHsvFields(false);
        }

        private void OldColor_MouseDown(object sender, MouseEventArgs e)
        {
            // Goes through the public setter, so a full refresh runs. Nothing happens if the
            // current color already equals the original.
            Color = originalColor;
        }

        private void HEX_Leave(object sender, EventArgs e)
        {
            UpdateHexField();
        }

        private void OldColor_Paint(object sender, PaintEventArgs e)
        {
            // The left half shows the current color and the right half the original. An odd width
            // gives the extra pixel to the right, so 105 splits into 52 and 53.
            int Size = OldColor.ClientRectangle.Width / 2;
            if (currentColor.A < 255 || originalColor.A < 255)
                e.Graphics.FillRectangle(notchBrush, this.OldColor.ClientRectangle);
            SolidBrush b1 = new SolidBrush(currentColor), b2 = new SolidBrush(originalColor);
            e.Graphics.FillRectangle(b1, new Rectangle(0, 0,
                Size, OldColor.ClientRectangle.Height));
            e.Graphics.FillRectangle(b2, new Rectangle(Size, 0,
                OldColor.ClientRectangle.Width - Size, OldColor.ClientRectangle.Height));
            b1.Dispose();
            b2.Dispose();
        }

        #region " Event System "
        public event EventHandler SelectedColorChanged;

        /// <summary>
        /// Subscribers run synchronously, inside whichever handler changed the color.
        /// </summary>
        void OnSelectedColorChanged(object sender, EventArgs e)
        {
            if (SelectedColorChanged != null)
                SelectedColorChanged(sender, e);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region " Component Designer generated code "
        private IContainer components = null;
        private ColorPicker PalettePicker;
        private ColorPicker HuePicker;
        private Panel PalettePanel;
        private Panel HuePanel;
        private NumericUpDown NumDegrees;
        private Label DegreesUnitLabel;
        private NumericUpDown Saturation;
        private Label SaturationUnitLabel;
        private NumericUpDown BrightnessN;
        private Label BrightnessUnitLabel;
        private NumericUpDown Red;
        private NumericUpDown Green;
        private NumericUpDown Blue;
        private TextBox HEX;
        private Label HexLabel;
        private Panel OldColor;
        private Label RedLabel;
        private Label GreenLabel;
        private Label BlueLabel;
        private Label HueLabel;
        private Label SaturationLabel;
        private Label BrightnessLabel;
        private NumericUpDown Opacity;
        private Label label12;

        /// <summary>
        /// Each box gets its initial Value before its ValueChanged handler is attached, so setup
        /// triggers no handler. The box ranges bound what the handlers convert: hue 0..359,
        /// saturation and brightness 0..100 by the NumericUpDown default, channels 0..255.
        /// </summary>
        private void InitializeComponent()
        {
            this.NumDegrees = new NumericUpDown();
            this.DegreesUnitLabel = new Label();
            this.Saturation = new NumericUpDown();
            this.SaturationUnitLabel = new Label();
            this.BrightnessN = new NumericUpDown();
            this.BrightnessUnitLabel = new Label();
            this.Red = new NumericUpDown();
            this.Green = new NumericUpDown();
            this.Blue = new NumericUpDown();
            this.HEX = new TextBox();
            this.HexLabel = new Label();
            this.RedLabel = new Label();
            this.GreenLabel = new Label();
            this.BlueLabel = new Label();
            this.HueLabel = new Label();
            this.SaturationLabel = new Label();
            this.BrightnessLabel = new Label();
            this.Opacity = new NumericUpDown();
            this.label12 = new Label();
            this.OldColor = new Panel();
            this.HuePanel = new Panel();
            this.HuePicker = new ColorPicker();
            this.PalettePanel = new Panel();
            this.PalettePicker = new ColorPicker();
            ((ISupportInitialize)this.NumDegrees).BeginInit();
            ((ISupportInitialize)this.Saturation).BeginInit();
            ((ISupportInitialize)this.BrightnessN).BeginInit();
            ((ISupportInitialize)this.Red).BeginInit();
            ((ISupportInitialize)this.Green).BeginInit();
            ((ISupportInitialize)this.Blue).BeginInit();
            ((ISupportInitialize)this.Opacity).BeginInit();
            this.HuePanel.SuspendLayout();
            ((ISupportInitialize)this.HuePicker).BeginInit();
            this.PalettePanel.SuspendLayout();
            ((ISupportInitialize)this.PalettePicker).BeginInit();
            this.SuspendLayout();
            // 
            // NumDegrees
            // 
            this.NumDegrees.Location = new Point(325, 191);
            this.NumDegrees.Maximum = new decimal(359);
            this.NumDegrees.Size = new Size(42, 20);
            this.NumDegrees.TabIndex = 5;
            this.NumDegrees.Value = new decimal(255);
            this.NumDegrees.ValueChanged += new EventHandler(this.HSV_ValueChanged);
            // 
            // DegreesUnitLabel
            // 
            this.DegreesUnitLabel.AutoSize = true;
            this.DegreesUnitLabel.Location = new Point(366, 193);
            this.DegreesUnitLabel.Size = new Size(11, 13);
            this.DegreesUnitLabel.TabIndex = 6;
            // 
            // Saturation
            // 
            this.Saturation.Location = new Point(325, 212);
            this.Saturation.Size = new Size(42, 20);
            this.Saturation.TabIndex = 6;
            this.Saturation.Value = new decimal(100);
            this.Saturation.ValueChanged += new EventHandler(this.HSV_ValueChanged);
            // 
            // SaturationUnitLabel
            // 
            this.SaturationUnitLabel.AutoSize = true;
            this.SaturationUnitLabel.Location = new Point(366, 214);
            this.SaturationUnitLabel.Size = new Size(15, 13);
            this.SaturationUnitLabel.TabIndex = 6;
            // 
            // BrightnessN
            // 
            this.BrightnessN.Location = new Point(325, 233);
            this.BrightnessN.Size = new Size(42, 20);
            this.BrightnessN.TabIndex = 7;
            this.BrightnessN.Value = new decimal(100);
            this.BrightnessN.ValueChanged += new EventHandler(this.HSV_ValueChanged);
            // 
            // BrightnessUnitLabel
            // 
            this.BrightnessUnitLabel.AutoSize = true;
            this.BrightnessUnitLabel.Location = new Point(366, 235);
            this.BrightnessUnitLabel.Size = new Size(15, 13);
            this.BrightnessUnitLabel.TabIndex = 6;
            // 
            // Red
            // 
            this.Red.Location = new Point(325, 100);
            this.Red.Maximum = new decimal(255);
            this.Red.Size = new Size(42, 20);
            this.Red.TabIndex = 1;
            this.Red.Value = new decimal(255);
            this.Red.ValueChanged += new EventHandler(this.Num_ValueChanged);
            // 
            // Green
            // 
            this.Green.Location = new Point(325, 121);
            this.Green.Maximum = new decimal(255);
            this.Green.Size = new Size(42, 20);
            this.Green.TabIndex = 2;
            this.Green.Value = new decimal(255);
            this.Green.ValueChanged += new EventHandler(this.Num_ValueChanged);
            // 
            // Blue
            // 
            this.Blue.Location = new Point(325, 142);
            this.Blue.Maximum = new decimal(255);
            this.Blue.Size = new Size(42, 20);
            this.Blue.TabIndex = 3;
            this.Blue.Value = new decimal(255);
            this.Blue.ValueChanged += new EventHandler(this.Num_ValueChanged);
            // 
            // HEX
            // 
            this.HEX.Location = new Point(281, 74);
            this.HEX.Size = new Size(86, 20);
            this.HEX.TabIndex = 0;
            this.HEX.TextChanged += new EventHandler(this.HEX_TextChanged);
            this.HEX.Leave += new EventHandler(this.HEX_Leave);
            // 
            // HexLabel
            // 
            this.HexLabel.AutoSize = true;
            this.HexLabel.Location = new Point(267, 77);
            this.HexLabel.Size = new Size(14, 13);
            this.HexLabel.TabIndex = 9;
            // 
            // RedLabel
            // 
            this.RedLabel.AutoSize = true;
            this.RedLabel.Location = new Point(267, 102);
            this.RedLabel.Size = new Size(27, 13);
            this.RedLabel.TabIndex = 11;
            // 
            // GreenLabel
            // 
            this.GreenLabel.AutoSize = true;
            this.GreenLabel.Location = new Point(267, 123);
            this.GreenLabel.Size = new Size(36, 13);
            this.GreenLabel.TabIndex = 11;
            // 
            // BlueLabel
            // 
            this.BlueLabel.AutoSize = true;
            this.BlueLabel.Location = new Point(267, 144);
            this.BlueLabel.Size = new Size(28, 13);
            this.BlueLabel.TabIndex = 11;
            // 
            // HueLabel
            // 
            this.HueLabel.AutoSize = true;
            this.HueLabel.Location = new Point(267, 193);
            this.HueLabel.Size = new Size(27, 13);
            this.HueLabel.TabIndex = 11;
            // 
            // SaturationLabel
            // 
            this.SaturationLabel.AutoSize = true;
            this.SaturationLabel.Location = new Point(267, 214);
            this.SaturationLabel.Size = new Size(55, 13);
            this.SaturationLabel.TabIndex = 11;
            // 
            // BrightnessLabel
            // 
            this.BrightnessLabel.AutoSize = true;
            this.BrightnessLabel.Location = new Point(267, 235);
            this.BrightnessLabel.Size = new Size(56, 13);
            this.BrightnessLabel.TabIndex = 11;
            // 
            // Opacity
            // 
            this.Opacity.Location = new Point(325, 163);
            this.Opacity.Maximum = new decimal(255);
            this.Opacity.Size = new Size(42, 20);
            this.Opacity.TabIndex = 4;
            this.Opacity.Value = new decimal(255);
            this.Opacity.ValueChanged += new EventHandler(this.Num_ValueChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(267, 165);
            this.label12.Size = new Size(34, 13);
            this.label12.TabIndex = 11;
            // 
            // OldColor
            // 
            this.OldColor.BaseColor = Color.White;
            this.OldColor.BaseColorType = SkinType.Custom;
            this.OldColor.Location = new Point(267, 0);
            this.OldColor.Size = new Size(104, 60);
            this.OldColor.TabIndex = 8;
            this.OldColor.TabStop = false;
            this.OldColor.TextAlign = ContentAlignment.MiddleCenter;
            this.OldColor.Paint += new PaintEventHandler(this.OldColor_Paint);
            this.OldColor.MouseDown += new MouseEventHandler(this.OldColor_MouseDown);
            // 
            // HuePanel
            // 
            this.HuePanel.BaseColor = Color.White;
            this.HuePanel.BaseColorType = SkinType.Custom;
            this.HuePanel.Controls.Add(this.HuePicker);
            this.HuePanel.Location = new Point(0, 266);
            this.HuePanel.Size = new Size(266, 30);
            this.HuePanel.TabIndex = 3;
            this.HuePanel.TabStop = false;
            this.HuePanel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // HuePicker
            // 
            this.HuePicker.CustomPalette = null;
            this.HuePicker.Location = new Point(0, 0);
            this.HuePicker.PickerType = ColorPicker.PickerTypes.Line;
            this.HuePicker.Size = new Size(256, 20);
            this.HuePicker.TabIndex = 0;
            this.HuePicker.TabStop = false;
            this.HuePicker.PickedLocationChanged += new ColorPicker.EventHandler(this.HuePicker_PickedLocationChanged);
            // 
            // PalettePanel
            // 
            this.PalettePanel.BaseColor = Color.White;
            this.PalettePanel.BaseColorType = SkinType.Custom;
            this.PalettePanel.Controls.Add(this.PalettePicker);
            this.PalettePanel.Location = new Point(0, 0);
            this.PalettePanel.Size = new Size(266, 266);
            this.PalettePanel.TabIndex = 2;
            this.PalettePanel.TabStop = false;
            this.PalettePanel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // PalettePicker
            // 
            this.PalettePicker.CustomPalette = null;
            this.PalettePicker.Location = new Point(0, 0);
            this.PalettePicker.Size = new Size(256, 256);
            this.PalettePicker.TabIndex = 0;
            this.PalettePicker.TabStop = false;
            this.PalettePicker.PickedLocationChanged += new ColorPicker.EventHandler(this.PalettePicker_PickedLocationChanged);
            // 
            // AdvancedColorPicker
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.BrightnessLabel);
            this.Controls.Add(this.SaturationLabel);
            this.Controls.Add(this.HueLabel);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.BlueLabel);
            this.Controls.Add(this.GreenLabel);
            this.Controls.Add(this.RedLabel);
            this.Controls.Add(this.OldColor);
            this.Controls.Add(this.HEX);
            this.Controls.Add(this.HexLabel);
            this.Controls.Add(this.Opacity);
            this.Controls.Add(this.Blue);
            this.Controls.Add(this.BrightnessN);
            this.Controls.Add(this.Green);
            this.Controls.Add(this.Saturation);
            this.Controls.Add(this.Red);
            this.Controls.Add(this.NumDegrees);
            this.Controls.Add(this.HuePanel);
            this.Controls.Add(this.PalettePanel);
            this.Controls.Add(this.BrightnessUnitLabel);
            this.Controls.Add(this.SaturationUnitLabel);
            this.Controls.Add(this.DegreesUnitLabel);
            this.Size = new Size(386, 299);
            ((ISupportInitialize)this.NumDegrees).EndInit();
            ((ISupportInitialize)this.Saturation).EndInit();
            ((ISupportInitialize)this.BrightnessN).EndInit();
            ((ISupportInitialize)this.Red).EndInit();
            ((ISupportInitialize)this.Green).EndInit();
            ((ISupportInitialize)this.Blue).EndInit();
            ((ISupportInitialize)this.Opacity).EndInit();
            this.HuePanel.ResumeLayout(false);
            ((ISupportInitialize)this.HuePicker).EndInit();
            this.PalettePanel.ResumeLayout(false);
            ((ISupportInitialize)this.PalettePicker).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
