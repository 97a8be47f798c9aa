/*
 * Lets the user build a Font and a text colour from a family list, a size box and bold, italic and
 * underline toggle buttons, and exposes them as SelectedFont and SelectedFontColor. Each font
 * handler ends in FontChanged, which assigns SelectedFont; its setter refreshes the controls
 * through UpdateView and then raises SelectedFontChanged. The colour goes through PickColour and
 * the SelectedFontColor setter, which repaints color_panel and raises SelectedFontColorChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace Dranefen.GUI.UserControls {
    public sealed partial class FontSelector : System.Windows.Forms.UserControl {
        /// <summary>
        /// Static, so every FontSelector shares one list of family names; LoadFonts fills it only
        /// on the first construction.
        /// </summary>
        static System.Windows.Forms.AutoCompleteStringCollection fontAuto;
        System.Drawing.Font font;
        System.Drawing.Color color = System.Drawing.Color.Black;
        
        public FontSelector() { InitializeComponent(); LoadFonts(); }
        
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }
        
        #region Public properties
        [DefaultValue(typeof(System.Drawing.Color), "Black")]
        public System.Drawing.Color SelectedFontColor {
            get { return color; }
            set {
                // Color compares by value, so assigning the same colour neither repaints nor
                // raises the event.
                if (color != value) {
                    color = value;
                    color_panel.BackColor = value;
                    OnSelectedColorChanged();
                }
            }
        }
        
        [DefaultValue((string)null)]
        public System.Drawing.Font SelectedFont {
            get { return font; }
            set {
                // Font defines no equality operator, so this is a reference check: each new Font
                // built by FontChanged counts as a change and raises the event, even with
                // identical settings.
                if (font != value) { font = value; UpdateView(); OnSelectedFontChanged(); }
            }
        }
        #endregion
        
        #region Helper functions
        void FontChanged(System.Drawing.FontFamily family, float size, System.Drawing.FontStyle style) {
            // An unavailable style is replaced whole by PickStyle's fallback, so asking for Bold
            // on a family without a bold face yields Regular when Regular exists.
            if (!family.IsStyleAvailable(style)) { style = PickStyle(family); }
            FontChanged(new System.Drawing.Font(family, size, style));
        }
        
        void FontChanged(System.Drawing.Font fnt) { SelectedFont = fnt; }
        #endregion
        
        #region Event handlers
        void FontNameChanged(object sender, EventArgs e) {
            // Keeps the current size and style and swaps only the family; uses the control's font
            // when none has been set yet.
            FontChanged(((FontFamilyWrapper)fontName_box.SelectedItem).Family, (font ?? Font).Size, (font ?? Font).Style);
        }
        
        void ColourPickSelect(object sender, EventArgs e) { PickColour(); }
        
        void PickColour() {
            using (Dialogs.ColorDialog dialog = new Dialogs.ColorDialog()) {
                dialog.Color = color_panel.BackColor;
                dialog.UseGlobalCustomColors();
                // On OK the result goes through the property so swatch, field and event stay in
                // step; any other result changes nothing.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    SelectedFontColor = dialog.Color;
                }
            }
        }
        
        void StyleButtonPerform(object sender, EventArgs e) {
            FontChanged(font.FontFamily, float.Parse(fontSize_box.Text), GetStyle());
        }
        #endregion
        #region Validation

        public event EventHandler SelectedFontChanged;
        void OnSelectedFontChanged() {
            if (SelectedFontChanged != null) { SelectedFontChanged(this, EventArgs.Empty); }
        }

        public event EventHandler SelectedFontColorChanged;
        void OnSelectedColorChanged() {
            if (SelectedFontColorChanged != null) { SelectedFontColorChanged(this, EventArgs.Empty); }
        }

        void SizeOnValidate(object sender, System.ComponentModel.CancelEventArgs e) {
            float size;
            bool parsed = float.TryParse(fontSize_box.Text, out size);
            // TryParse leaves size at 0 when parsing fails, so text like "abc" is rejected along
            // with 0 and negatives; cancelling keeps focus here and skips Validated.
            if (size <= 0) {
                Dranefen.GUI.MsgBox.Show("Please enter numbers greater than 0.", "Invalid size", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, this);
                e.Cancel = true;
            }
        }
        
        /// <summary>
        /// Runs only after SizeOnValidate accepted the text, so the parse sees a positive number.
        /// </summary>
        void SizeOnValidated(object sender, EventArgs e) { FontChanged((font ?? Font).FontFamily, float.Parse(fontSize_box.Text), (font ?? Font).Style); }
        
        void picker_Click(object sender, EventArgs e) { PickColour(); }
        #endregion
    }
}
