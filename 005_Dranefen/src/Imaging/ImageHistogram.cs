using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Dranefen.Imaging
{
    /// <summary>
    /// Counts how many pixels of an image have each of the 256 levels in its red, green and blue
    /// channels and in the combined channel (the mean of red, green and blue), and draws those
    /// counts as a histogram picture.
    /// </summary>
    public static class ImageHistogram
    {
        [Flags]
        public enum Channels
        {
            None = 0,
            Red = 1,
            Green = 2,
            Blue = 4,
            /// <summary>
            /// The combined channel: the mean of red, green and blue (RGBCounts).
            /// </summary>
            Alpha = 8,
            All = Red | Green | Blue | Alpha
        }

        public enum NormalizationType
        {
            /// <summary>
            /// Every drawn channel is scaled by the largest count among the drawn channels, so the
            /// highest bar fills the picture's height.
            /// </summary>
            DivideUsingMaximumValue
        }

        public sealed class ImageHistogramData
        {
            public int[] RedCounts = new int[256];
            public int[] GreenCounts = new int[256];
            public int[] BlueCounts = new int[256];
            public int[] RGBCounts = new int[256];
            public bool IncludeRedChannel;
            public bool IncludeGreenChannel;
            public bool IncludeBlueChannel;
            public bool IncludeRGBChannel;
        }

        /// <summary>
        /// Counts the levels of the chosen channels inside sourceRectangle (the whole image when it
        /// is empty). A null image gives null.
        /// </summary>
        public static ImageHistogramData GetImageHistogramData(Bitmap image, Rectangle sourceRectangle, Channels channels)
        {
            if (image == null)
                return null;

            ImageHistogramData data = new ImageHistogramData();
            data.IncludeRedChannel = (channels & Channels.Red) != 0;
            data.IncludeGreenChannel = (channels & Channels.Green) != 0;
            data.IncludeBlueChannel = (channels & Channels.Blue) != 0;
            data.IncludeRGBChannel = (channels & Channels.Alpha) != 0;

            Rectangle area = sourceRectangle.IsEmpty ? new Rectangle(Point.Empty, image.Size) : sourceRectangle;
            area.Intersect(new Rectangle(Point.Empty, image.Size));
            if (area.Width <= 0 || area.Height <= 0)
                return data;

            BitmapData bits = image.LockBits(area, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                byte[] row = new byte[area.Width * 4];
                for (int y = 0; y < area.Height; y++)
                {
                    Marshal.Copy(new IntPtr(bits.Scan0.ToInt64() + (long)y * bits.Stride), row, 0, row.Length);
                    for (int i = 0; i < row.Length; i += 4)
                    {
                        byte blue = row[i], green = row[i + 1], red = row[i + 2];
                        data.RedCounts[red]++;
                        data.GreenCounts[green]++;
                        data.BlueCounts[blue]++;
                        data.RGBCounts[(red + green + blue) / 3]++;
                    }
                }
            }
            finally
            {
                image.UnlockBits(bits);
            }
            return data;
        }

        /// <summary>
        /// Draws the counts of the chosen channels (those also present in the data) over the
        /// picture's width, each level a column: red, green and blue in their colours, the combined
        /// channel in gray, all with the given alpha. fill paints the area under each curve,
        /// drawContour draws its outline.
        /// </summary>
        public static Bitmap FromHistogramData(ImageHistogramData data, Size size, byte alpha, Channels channels,
            NormalizationType normalization, bool fill, bool drawContour)
        {
            Bitmap picture = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height), PixelFormat.Format32bppArgb);
            bool red = data.IncludeRedChannel && (channels & Channels.Red) != 0;
            bool green = data.IncludeGreenChannel && (channels & Channels.Green) != 0;
            bool blue = data.IncludeBlueChannel && (channels & Channels.Blue) != 0;
            bool rgb = data.IncludeRGBChannel && (channels & Channels.Alpha) != 0;

            int maximum = 0;
            for (int i = 0; i < 256; i++)
            {
                if (red) maximum = Math.Max(maximum, data.RedCounts[i]);
                if (green) maximum = Math.Max(maximum, data.GreenCounts[i]);
                if (blue) maximum = Math.Max(maximum, data.BlueCounts[i]);
                if (rgb) maximum = Math.Max(maximum, data.RGBCounts[i]);
            }
            if (maximum == 0)
                return picture;

            using (Graphics g = Graphics.FromImage(picture))
            {
                if (rgb) DrawChannel(g, data.RGBCounts, maximum, picture.Size, Color.FromArgb(alpha, Color.Gray), fill, drawContour);
                if (red) DrawChannel(g, data.RedCounts, maximum, picture.Size, Color.FromArgb(alpha, Color.Red), fill, drawContour);
                if (green) DrawChannel(g, data.GreenCounts, maximum, picture.Size, Color.FromArgb(alpha, Color.Lime), fill, drawContour);
                if (blue) DrawChannel(g, data.BlueCounts, maximum, picture.Size, Color.FromArgb(alpha, Color.Blue), fill, drawContour);
            }
            return picture;
        }

        private static void DrawChannel(Graphics g, int[] counts, int maximum, Size size, Color color, bool fill, bool drawContour)
        {
            PointF[] outline = new PointF[258];
            float columnWidth = size.Width / 256f;
            for (int i = 0; i < 256; i++)
            {
                float height = (float)counts[i] / maximum * size.Height;
                outline[i + 1] = new PointF((i + 0.5f) * columnWidth, size.Height - height);
            }
            outline[0] = new PointF(0, size.Height);
            outline[257] = new PointF(size.Width, size.Height);

            if (fill)
            {
                using (SolidBrush brush = new SolidBrush(color))
                {
                    for (int i = 0; i < 256; i++)
                    {
                        float height = (float)counts[i] / maximum * size.Height;
                        g.FillRectangle(brush, i * columnWidth, size.Height - height, Math.Max(1f, columnWidth), height);
                    }
                }
            }
            if (drawContour)
            {
                using (Pen pen = new Pen(Color.FromArgb(255, color)))
                    g.DrawLines(pen, outline);
            }
        }
    }
}
