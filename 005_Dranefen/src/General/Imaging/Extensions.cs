using System.Collections.Generic;
using System.Drawing.Imaging;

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

        // The formats the program saves, by title, in the order the save dialog lists them.
        private static readonly string[] SaveTitles = new string[] { "JPEG", "PNG", "BMP", "TIFF", "GIF" };
        private static readonly string[][] SaveExtensions = new string[][]
        {
            new string[] { "jpg", "jpeg", "jpe" },
            new string[] { "png" },
            new string[] { "bmp" },
            new string[] { "tif", "tiff" },
            new string[] { "gif" }
        };
        private static Dictionary<string, ImageFormat> supportedImageFormats;

        /// <summary>
        /// The format of each title of GetSupportedImageFilesTitles.
        /// </summary>
        public static Dictionary<string, ImageFormat> SupportedImageFormats
        {
            get
            {
                if (supportedImageFormats == null)
                {
                    Dictionary<string, ImageFormat> formats = new Dictionary<string, ImageFormat>();
                    formats.Add("JPEG", ImageFormat.Jpeg);
                    formats.Add("PNG", ImageFormat.Png);
                    formats.Add("BMP", ImageFormat.Bmp);
                    formats.Add("TIFF", ImageFormat.Tiff);
                    formats.Add("GIF", ImageFormat.Gif);
                    supportedImageFormats = formats;
                }
                return supportedImageFormats;
            }
        }

        private static Dictionary<ImageFormat, string> supportedImageTitles;

        /// <summary>
        /// The title of each format of SupportedImageFormats, e.g. "PNG" for ImageFormat.Png.
        /// </summary>
        public static Dictionary<ImageFormat, string> SupportedImageTitles
        {
            get
            {
                if (supportedImageTitles == null)
                {
                    Dictionary<ImageFormat, string> titles = new Dictionary<ImageFormat, string>();
                    foreach (KeyValuePair<string, ImageFormat> format in SupportedImageFormats)
                        titles.Add(format.Value, format.Key);
                    supportedImageTitles = titles;
                }
                return supportedImageTitles;
            }
        }

        /// <summary>
        /// The first extension the codec lists, lower case with its dot, e.g. ".jpg" for
        /// "*.JPG;*.JPEG;*.JPE;*.JFIF".
        /// </summary>
        public static string GetDefaultExtension(this ImageCodecInfo codec)
        {
            return codec.FilenameExtension.Split(';')[0].TrimStart('*').ToLowerInvariant();
        }

        /// <summary>
        /// The titles of the formats images can be saved in: JPEG, PNG, BMP, TIFF, GIF.
        /// </summary>
        public static string[] GetSupportedImageFilesTitles()
        {
            return (string[])SaveTitles.Clone();
        }

        /// <summary>
        /// The extensions of the titled format with their dots, e.g. ".tif", ".tiff".
        /// </summary>
        public static string[] GetFormatExtensionsArray(string title)
        {
            string[] extensions = SaveExtensions[System.Array.IndexOf(SaveTitles, title)];
            string[] result = new string[extensions.Length];
            for (int i = 0; i < extensions.Length; i++)
                result[i] = "." + extensions[i];
            return result;
        }

        /// <summary>
        /// The file patterns of the titled format joined by ';', e.g. "*.tif;*.tiff".
        /// </summary>
        public static string GetFormatExtensions(string title)
        {
            return GetFormatExtensions(title, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// The file patterns of the titled format, each between prefix and suffix, joined by ';';
        /// the characters of trimStart and trimEnd are cut from the two ends of the result.
        /// </summary>
        public static string GetFormatExtensions(string title, string prefix, string suffix, string trimStart, string trimEnd)
        {
            List<string> patterns = new List<string>();
            foreach (string extension in SaveExtensions[System.Array.IndexOf(SaveTitles, title)])
                patterns.Add(prefix + "*." + extension + suffix);
            return string.Join(";", patterns.ToArray()).TrimStart(trimStart.ToCharArray()).TrimEnd(trimEnd.ToCharArray());
        }
    }
}
