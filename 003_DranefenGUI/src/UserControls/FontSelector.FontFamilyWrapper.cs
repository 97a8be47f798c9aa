using System.Drawing;

namespace Dranefen.GUI.UserControls {
    partial class FontSelector {
        sealed partial class FontFamilyWrapper {
            public FontFamilyWrapper(FontFamily family) { SetFamily(family); }
        }
    }
}
