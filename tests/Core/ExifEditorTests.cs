using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Dranefen.Imaging;
using Xunit;

namespace Dranefen.Tests
{
    public class ExifEditorTests
    {
        // A JPEG with an EXIF block: IFD0 holds the first tags, its Exif IFD the second (id, type, value bytes).
        private static string WriteExifJpeg(object[] ifd0, object[] exif)
        {
            MemoryStream jpeg = new MemoryStream();
            using (Bitmap bitmap = new Bitmap(16, 16))
                bitmap.Save(jpeg, ImageFormat.Jpeg);
            byte[] image = jpeg.ToArray();

            int exifOffset = 8 + 2 + (ifd0.Length / 3 + 1) * 12 + 4;
            int dataOffset = exifOffset + 2 + exif.Length / 3 * 12 + 4;
            MemoryStream tiff = new MemoryStream(), data = new MemoryStream();
            BinaryWriter w = new BinaryWriter(tiff);
            w.Write(new byte[] { 0x49, 0x49, 42, 0, 8, 0, 0, 0 });
            WriteIfd(w, ifd0, exifOffset, dataOffset, data);
            WriteIfd(w, exif, 0, dataOffset, data);
            data.WriteTo(tiff);

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            using (FileStream output = File.Create(file))
            {
                int length = 2 + 6 + (int)tiff.Length;
                output.Write(image, 0, 2);
                output.Write(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length }, 0, 4);
                output.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
                tiff.WriteTo(output);
                output.Write(image, 2, image.Length - 2);
            }
            return file;
        }

        private static void WriteIfd(BinaryWriter w, object[] tags, int exifOffset, int dataOffset, MemoryStream data)
        {
            w.Write((short)(tags.Length / 3 + (exifOffset > 0 ? 1 : 0)));
            for (int i = 0; i < tags.Length; i += 3)
            {
                short type = (short)tags[i + 1];
                byte[] value = (byte[])tags[i + 2];
                w.Write(unchecked((short)(int)tags[i]));
                w.Write(type);
                w.Write(value.Length / (type == 3 ? 2 : type == 5 ? 8 : 1));
                if (value.Length <= 4)
                    w.Write(Pad(value));
                else
                {
                    w.Write(dataOffset + (int)data.Length);
                    data.Write(value, 0, value.Length);
                }
            }
            if (exifOffset > 0)
            {
                w.Write(unchecked((short)0x8769));
                w.Write((short)4);
                w.Write(1);
                w.Write(exifOffset);
            }
            w.Write(0);
        }

        private static byte[] Pad(byte[] value)
        {
            byte[] padded = new byte[4];
            value.CopyTo(padded, 0);
            return padded;
        }

        private static byte[] Ascii(string text) { return Encoding.ASCII.GetBytes(text + "\0"); }

        [Fact]
        public void ReadsChangesAddsAndRemovesTags()
        {
            string source = WriteExifJpeg(
                new object[] { 0x010E, (short)2, Ascii("Hello"), 0x0112, (short)3, BitConverter.GetBytes((ushort)6) },
                new object[] { 0x829A, (short)5, new byte[] { 1, 0, 0, 0, 250, 0, 0, 0 }, 0x9003, (short)2, Ascii("2020:01:02 03:04:05"), 0x9209, (short)3, BitConverter.GetBytes((ushort)24) });
            string saved = Path.ChangeExtension(source, ".tif");
            try
            {
                // As the editor panel does, the JPEG is opened as a Bitmap; libgdiplus reads no EXIF
                // from a JPEG stream.
                using (Bitmap jpeg = new Bitmap(source))
                using (ExifEditor editor = new ExifEditor(jpeg))
                {
                    Assert.Equal("Hello", editor.GetPropertyString(EXIFIDCodes.ImageDescription));
                    Assert.Equal("Right top", editor.GetPropertyString((EXIFIDCodes)0x0112));
                    Assert.Equal("1/250", editor.GetPropertyString(EXIFIDCodes.ExifExpTime, false));
                    Assert.Equal("Auto mode", editor.GetPropertyString(EXIFIDCodes.ExifFlash, "Mode"));
                    Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5).ToString(), editor.GetPropertyString(EXIFIDCodes.ExifDTOrig));
                    Assert.Equal("Date Taken", ExifEditor.GetTagTitle(EXIFIDCodes.ExifDTOrig));
                    ExifTag flash = ExifEditor.AvailableTags.Find(t => t.ID == (int)EXIFIDCodes.ExifFlash);
                    Assert.Equal(3, flash.Sections[2].MaskStart);
                    Assert.Equal("Auto mode", Array.Find(flash.Sections[2].Values, v => v.Raw == "3").Value);
                    // A tag from the file that gives no type takes it from the image and keeps its sections.
                    ExifTag untyped = new ExifTag();
                    untyped.Sections = flash.Sections;
                    ExifTag.CompleteTagFromProperty(ref untyped, editor.GetPropertyByID(EXIFIDCodes.ExifFlash));
                    Assert.Same(flash.Sections, untyped.Sections);

                    editor.SetProperty((int)EXIFIDCodes.ImageDescription, "Changed", EncodingType.ASCII);
                    editor.SetProperty((int)EXIFIDCodes.Artist, "Someone", EncodingType.ASCII);
                    editor.RemoveProperty(EXIFIDCodes.ExifFlash);
                    Assert.Equal("Someone", editor.GetPropertyString(EXIFIDCodes.Artist));
                    Assert.Null(editor.GetPropertyByID(EXIFIDCodes.ExifFlash));

                    // libgdiplus writes no EXIF into JPEG files; TIFF keeps the baseline tags.
                    editor.SaveImage(saved, ImageFormat.Tiff, false, null);
                }
                using (ExifEditor reloaded = new ExifEditor(saved))
                {
                    Assert.Equal("Changed", reloaded.GetPropertyString(EXIFIDCodes.ImageDescription));
                    Assert.Null(reloaded.GetPropertyByID(EXIFIDCodes.ExifFlash));
                }
            }
            finally
            {
                File.Delete(source);
                File.Delete(saved);
            }
        }
    }
}
