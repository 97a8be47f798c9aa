using System.Collections.Generic;

namespace Dranefen.General.Imaging
{
    /// <summary>
    /// The image file extensions the program reads (the formats GDI+ decodes).
    /// </summary>
    public static class Extensions
    {
        private static readonly string[] SupportedExtensions = new string[]
        {
            "bmp", "dib", "jpg", "jpeg", "jpe", "jfif", "gif", "png", "tif", "tiff", "ico", "emf", "wmf"
        };

        /// <summary>
        /// The file patterns of every supported extension ("*.jpg", "*.png", ...), each preceded by
        /// prefix. separator is the text a caller joins the list with; the array form does not use
        /// it.
        /// </summary>
        public static string[] GetSupportedImageFilesExtensions(string separator, string prefix)
        {
            List<string> patterns = new List<string>();
            foreach (string extension in SupportedExtensions)
                patterns.Add((prefix ?? string.Empty) + "*." + extension);
            return patterns.ToArray();
        }
    }
}
