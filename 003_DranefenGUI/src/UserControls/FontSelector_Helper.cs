/*
 * Keeps the controls and the font in step: UpdateView copies the font's available styles, pushed
 * states, size and name into the controls, and GetStyle reads the buttons back into a FontStyle.
 * PickStyle supplies a style a family supports, and LoadFonts fills the family list, wrapping each
 * family so the combo box shows its name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.GUI.UserControls {
    public sealed partial class FontSelector {
        
        #region Updating (first half)
        void UpdateView() {
            if (font == null) return;
            
            // Buttons for styles the family cannot render are disabled; Pushed mirrors the current
            // font.
            B_box.Enabled = font.FontFamily.IsStyleAvailable(FontStyle.Bold);
            I_box.Enabled = font.FontFamily.IsStyleAvailable(FontStyle.Italic);
            U_box.Enabled = font.FontFamily.IsStyleAvailable(FontStyle.Underline);
            B_box.Pushed = font.Bold;
            I_box.Pushed = font.Italic;
            U_box.Pushed = font.Underline;

            fontSize_box.Text = ((decimal)font.Size).ToString();
            fontName_box.Text = font.Name;
        }
        
        FontStyle GetCurrentStyle() { return PickStyle(font.FontFamily); }
        
        /// <summary>
        /// Checks Regular, Bold, Italic, Strikeout, Underline in that order and returns the first
        /// supported; a family with only bold and italic faces gives Bold.
        /// </summary>
        FontStyle PickStyle(System.Drawing.FontFamily family) {
            if (family.IsStyleAvailable(FontStyle.Regular))
                return FontStyle.Regular;
            else if (family.IsStyleAvailable(FontStyle.Bold))
                return FontStyle.Bold;
            else if (family.IsStyleAvailable(FontStyle.Italic))
                return FontStyle.Italic;
            else if (family.IsStyleAvailable(FontStyle.Strikeout))
                return FontStyle.Strikeout;
            else if (family.IsStyleAvailable(FontStyle.Underline))
                return FontStyle.Underline;
            // Reached only when the family supports none of the five styles checked.
            throw new Exception("Family does not have any of the required styles.");
        }
        #endregion
        
        #region Generating the font based on user input
        FontStyle GetStyle() {
            FontStyle styles = GetCurrentStyle();
            if (B_box.Pushed) styles = FontStyle.Bold;
            if (I_box.Pushed) styles |= FontStyle.Italic;
            if (U_box.Pushed) styles |= FontStyle.Underline;
            return styles;
        }
        #endregion
        #region Updating (second half)
        void LoadFonts() {
            bool loadedFonts = fontAuto != null;
            // Only the first instance fills the shared autocomplete list; later ones reuse it but
            // still rebuild their own items.
            if (!loadedFonts) fontAuto = new System.Windows.Forms.AutoCompleteStringCollection();
            
            fontName_box.Items.Clear();
            foreach (FontFamily family in FontFamily.Families) {
                fontName_box.Items.Add(new FontFamilyWrapper(family));
                if (!loadedFonts) fontAuto.Add(family.Name);
            }
            fontName_box.AutoCompleteCustomSource = fontAuto;
        }
        #endregion
        
        #region Type helpers
        sealed partial class FontFamilyWrapper {
            FontFamily family;
            
            public FontFamily Family { get { return family; } }
            
            void SetFamily(FontFamily family) { this.family = family; }
            
            /// <summary>
            /// The combo box shows items through ToString, so this supplies the family name
            /// displayed.
            /// </summary>
            public override string ToString() { return Family.Name; }
        }
        #endregion
    }
}
