using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.Imaging
{
    /// <summary>
    /// Stamps the program's name on a picture (pictures sent from an unregistered copy).
    /// </summary>
    public static class Watermark
    {
        /// <summary>
        /// Writes the product name in half-transparent white with a shadow in the bottom right
        /// corner, its height a twentieth of the picture's (at least 8 pixels).
        /// </summary>
        public static void Set(Bitmap image)
        {
            string text = Application.ProductName;
            float size = System.Math.Max(8f, image.Height / 20f);
            using (Font font = new Font(FontFamily.GenericSansSerif, size, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                Size textSize;
                using (Graphics g = Graphics.FromImage(image))
                {
                    textSize = Size.Ceiling(g.MeasureString(text, font));
                }
                Point location = new Point(
                    System.Math.Max(0, image.Width - textSize.Width - (int)size / 2),
                    System.Math.Max(0, image.Height - textSize.Height - (int)size / 2));
                ImageEditor.AddWatermarkToImage(image, text, location, font, Color.FromArgb(160, 255, 255, 255), 0, true);
            }
        }
    }
}
