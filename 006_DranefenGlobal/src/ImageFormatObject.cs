/*
 * Holds one image format's title and extensions, and returns its combined label from ToString.
 */
using System;

namespace Dranefen.Global {
    /// <summary>Presents image format.</summary>
    public sealed class ImageFormatObject {
        public string Title;
        public string TitleWithExts;
        public string[] Extensions;

        public ImageFormatObject(string title, string titleWithExts, string[] extensions) {
            Title = title;
            // The stored label wraps the second argument in parentheses: "TIFF" and "*.tif" give
            // "TIFF (*.tif)".
            TitleWithExts = String.Format("{0} ({1})", title, titleWithExts);
            Extensions = extensions;
        }

        public override string ToString() {
            return TitleWithExts;
        }
    }
}
