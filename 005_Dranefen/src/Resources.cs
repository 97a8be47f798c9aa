using System.Drawing;
using System.IO;
using System.Reflection;

namespace Dranefen
{
    /// <summary>
    /// The library's resources: the EXIF tag metadata, the template image that carries a property
    /// item, and message texts. The files are embedded from src/Resources.
    /// </summary>
    internal static class Resources
    {
        internal const string QUEUE_IS_FULL = "The thread queue is full.";

        private static string exifTagsMetaXml;

        /// <summary>
        /// EXIF tag metadata (ExifTagsMeta/ExifTagInfo entries).
        /// </summary>
        internal static string ExifTagsMetaXml
        {
            get
            {
                if (exifTagsMetaXml == null)
                {
                    using (StreamReader reader = new StreamReader(GetStream("Dranefen.Resources.ExifTagsMeta.xml")))
                        exifTagsMetaXml = reader.ReadToEnd();
                }
                return exifTagsMetaXml;
            }
        }

        /// <summary>
        /// A new 1x1 JPEG image carrying property items.
        /// </summary>
        internal static Image propertyItem
        {
            get
            {
                MemoryStream data = new MemoryStream();
                using (Stream stream = GetStream("Dranefen.Resources.propertyItem.jpg"))
                    stream.CopyTo(data);
                data.Position = 0;
                Image image = Image.FromStream(data);
                if (image.PropertyItems.Length > 0)
                    return image;

                // libgdiplus reads the EXIF block of a JPEG only from a file; it reads the whole
                // file at once, so the file can go right away.
                image.Dispose();
                string file = Path.GetTempFileName();
                try
                {
                    File.WriteAllBytes(file, data.ToArray());
                    return Image.FromFile(file);
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        private static Stream GetStream(string name)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
        }
    }
}
