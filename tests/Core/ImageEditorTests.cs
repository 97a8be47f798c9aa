using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dranefen.Imaging;
using Xunit;

namespace Dranefen.Tests
{
    public class ImageEditorTests
    {
        [Fact]
        public void EditsAndSavesInEachFormat()
        {
            string source = ThumbnailTests.WriteImage(40, 20);
            string target = Path.ChangeExtension(source, null) + "-out";
            try
            {
                using (ImageEditor editor = new ImageEditor(source))
                {
                    editor.Resize(50);
                    Assert.Equal(new Size(20, 10), editor.Bitmap.Size);
                    editor.Rotate(RotateType.Rotate90);
                    Assert.Equal(new Size(10, 20), editor.Bitmap.Size);
                    Assert.Equal(255, editor.Bitmap.GetPixel(5, 2).R);
                    // libgdiplus leaves 32bpp images unchanged for the one-axis flips, so the
                    // two-axis flip is the one checked here.
                    editor.Flip(FlipType.FlipHorizontalVertical);
                    Assert.Equal(255, editor.Bitmap.GetPixel(5, 2).B);
                    editor.Crop(new Rectangle(0, 10, 10, 10));
                    Assert.Equal(new Size(10, 10), editor.Bitmap.Size);
                    Assert.Equal(255, editor.Bitmap.GetPixel(5, 5).R);
                    editor.AddWatermark("WWW", new Point(0, 0), new Font(FontFamily.GenericSansSerif, 12), Color.Lime, 0, true);
                    Assert.Contains(true, Pixels(editor.Bitmap, c => c.G > 200));

                    EncoderParameters quality = new EncoderParameters(1);
                    quality.Param[0] = new EncoderParameter(Encoder.Quality, 90L);
                    editor.SaveImage(target + ".jpg", ImageFormat.Jpeg, false, quality);
                    editor.SaveImage(target + ".any", ImageFormat.Png);
                    editor.SaveImage(target + ".tif", ImageFormat.Tiff, false, null);
                    using (Image tiff = Image.FromFile(target + ".tif"))
                        Assert.Equal(ImageFormat.Tiff.Guid, tiff.RawFormat.Guid);
                    // The extra frame becomes page 2.
                    editor.SaveImage(target + ".tif", new Bitmap[] { new Bitmap(10, 10) }, ImageFormat.Tiff, false, null);
                    using (Image tiff = Image.FromFile(target + ".tif"))
                        Assert.Equal(2, tiff.GetFrameCount(FrameDimension.Page));
                }
                using (Image jpeg = Image.FromFile(target + ".jpg"))
                    Assert.Equal(ImageFormat.Jpeg.Guid, jpeg.RawFormat.Guid);
                using (Image png = Image.FromFile(target + ".png"))
                    Assert.Equal(new Size(10, 10), png.Size);
            }
            finally
            {
                File.Delete(source);
                foreach (string extension in new string[] { ".jpg", ".png", ".tif" })
                    File.Delete(target + extension);
            }
        }

        // After an edit the bitmap is a new in-memory one; the one-argument save keeps the loaded format.
        [Fact]
        public void SavesAnEditedImageInItsOriginalFormat()
        {
            string source = ThumbnailTests.WriteImage(40, 20);
            try
            {
                using (ImageEditor editor = new ImageEditor(source))
                using (MemoryStream saved = new MemoryStream())
                {
                    editor.Resize(50);
                    editor.SaveImage(saved);
                    saved.Position = 0;
                    using (Image image = Image.FromStream(saved))
                        Assert.Equal(ImageFormat.Png.Guid, image.RawFormat.Guid);
                }
            }
            finally
            {
                File.Delete(source);
            }
        }

        [Fact]
        public void ConvertsOneBitImagesToArgb()
        {
            using (Bitmap converted = ImageEditor.ConvertIndexedToARGB(new Bitmap(8, 8, PixelFormat.Format1bppIndexed), true))
                Assert.Equal(PixelFormat.Format32bppArgb, converted.PixelFormat);
        }

        private static bool[] Pixels(Bitmap bitmap, System.Func<Color, bool> test)
        {
            bool[] result = new bool[bitmap.Width * bitmap.Height];
            for (int i = 0; i < result.Length; i++)
                result[i] = test(bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width));
            return result;
        }
    }
}
