using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dranefen.Thumbnails;
using Xunit;

namespace Dranefen.Tests
{
    public class ThumbnailTests
    {
        // A width x height PNG, red on its left half and blue on its right half.
        internal static string WriteImage(int width, int height)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.FillRectangle(Brushes.Red, 0, 0, width / 2, height);
                g.FillRectangle(Brushes.Blue, width / 2, 0, width - width / 2, height);
                bitmap.Save(file, ImageFormat.Png);
            }
            return file;
        }

        private static string Colors(string file, ThumbnailFitTypes fit, HorizontalAlignmentTypes h, VerticalAlignmentTypes v, params Point[] points)
        {
            ThumbnailAttributes attributes = new ThumbnailAttributes(new Size(100, 100), fit);
            attributes.HorizontalAlignment = h;
            attributes.VerticalAlignment = v;
            using (Bitmap thumbnail = ThumbnailCreator.FromFile(file, attributes))
            {
                Assert.Equal(new Size(100, 100), thumbnail.Size);
                string result = "";
                foreach (Point p in points)
                {
                    Color c = thumbnail.GetPixel(p.X, p.Y);
                    result += c.R > 200 && c.B > 200 ? "W" : c.R > 200 ? "R" : c.B > 200 ? "B" : "?";
                }
                return result;
            }
        }

        [Fact]
        public void FitsAndAlignsEachMode()
        {
            string wide = WriteImage(200, 100), small = WriteImage(20, 10);
            try
            {
                Point left = new Point(10, 50), right = new Point(90, 50), top = new Point(10, 10), bottom = new Point(10, 90);
                Assert.Equal("RB", Colors(wide, ThumbnailFitTypes.StretchToFit, HorizontalAlignmentTypes.Center, VerticalAlignmentTypes.Center, left, right));
                Assert.Equal("WRW", Colors(wide, ThumbnailFitTypes.ProportionalFit, HorizontalAlignmentTypes.Center, VerticalAlignmentTypes.Center, top, left, bottom));
                Assert.Equal("WR", Colors(wide, ThumbnailFitTypes.ProportionalFit, HorizontalAlignmentTypes.Center, VerticalAlignmentTypes.Bottom, top, bottom));
                Assert.Equal("RW", Colors(wide, ThumbnailFitTypes.ProportionalFit, HorizontalAlignmentTypes.Center, VerticalAlignmentTypes.Top, top, bottom));
                Assert.Equal("RB", Colors(wide, ThumbnailFitTypes.FitWithoutStretch, HorizontalAlignmentTypes.Center, VerticalAlignmentTypes.Center, left, right));
                Assert.Equal("RR", Colors(wide, ThumbnailFitTypes.ZoomAndCut, HorizontalAlignmentTypes.Left, VerticalAlignmentTypes.Center, left, right));
                Assert.Equal("BB", Colors(wide, ThumbnailFitTypes.FitWithoutStretch, HorizontalAlignmentTypes.Right, VerticalAlignmentTypes.Center, left, right));
                Assert.Equal("RB", Colors(wide, ThumbnailFitTypes.NoResize, HorizontalAlignmentTypes.Center, VerticalAlignmentTypes.Center, left, right));
                Assert.Equal("WBW", Colors(small, ThumbnailFitTypes.DownscaleOnly, HorizontalAlignmentTypes.Right, VerticalAlignmentTypes.Center, left, new Point(95, 50), top));
                Assert.Equal("RB", Colors(small, ThumbnailFitTypes.Fit, HorizontalAlignmentTypes.Center, VerticalAlignmentTypes.Center, left, right));
            }
            finally
            {
                File.Delete(wide);
                File.Delete(small);
            }
        }

        [Fact]
        public void ThumbnailDataKeepsItsCacheFileUntilTheSourceChanges()
        {
            string file = WriteImage(200, 100);
            ThumbnailData data = null, other = null;
            try
            {
                data = ThumbnailsManager.GetThumbnail(file, new Size(64, 64));
                Assert.True(data.ProcessedNow);
                using (Bitmap cached = new Bitmap(data.ThumbnailPath))
                    Assert.Equal(new Size(64, 64), cached.Size);

                Assert.False(ThumbnailsManager.GetThumbnail(file, new Size(64, 64)).ProcessedNow);
                other = ThumbnailsManager.GetThumbnail(file, new Size(32, 32));
                Assert.NotEqual(data.ThumbnailPath, other.ThumbnailPath);

                File.SetLastWriteTime(file, DateTime.Now.AddMinutes(1));
                Assert.True(ThumbnailsManager.GetThumbnail(file, new Size(64, 64)).ProcessedNow);
            }
            finally
            {
                File.Delete(file);
                if (data != null) File.Delete(data.ThumbnailPath);
                if (other != null) File.Delete(other.ThumbnailPath);
            }
        }
    }
}
