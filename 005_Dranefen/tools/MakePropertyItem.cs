// Builds src/Resources/propertyItem.jpg: a 1x1 JPEG carrying one EXIF property item (Software),
// the template ExifEditor.CreatePropertyItem takes a PropertyItem from.
// Build and run: mcs -r:System.Drawing MakePropertyItem.cs && mono MakePropertyItem.exe ../src/Resources/propertyItem.jpg
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

static class MakePropertyItem
{
    static void Main(string[] args)
    {
        byte[] jpeg;
        using (Bitmap bmp = new Bitmap(1, 1))
        using (MemoryStream ms = new MemoryStream())
        {
            bmp.SetPixel(0, 0, Color.White);
            bmp.Save(ms, ImageFormat.Jpeg);
            jpeg = ms.ToArray();
        }

        // TIFF header (little endian) with one IFD holding tag 0x0131 Software, ASCII "Dranefen".
        byte[] text = Encoding.ASCII.GetBytes("Dranefen\0");
        MemoryStream tiff = new MemoryStream();
        BinaryWriter w = new BinaryWriter(tiff);
        w.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
        w.Write((uint)8);               // offset of IFD0
        w.Write((ushort)1);             // one entry
        w.Write((ushort)0x0131);        // tag
        w.Write((ushort)2);             // ASCII
        w.Write((uint)text.Length);     // count
        w.Write((uint)(8 + 2 + 12 + 4)); // value offset, after the IFD
        w.Write((uint)0);               // no next IFD
        w.Write(text);
        w.Flush();

        byte[] exif = Encoding.ASCII.GetBytes("Exif\0\0");
        int length = 2 + exif.Length + (int)tiff.Length;
        using (FileStream fs = new FileStream(args[0], FileMode.Create))
        {
            fs.Write(jpeg, 0, 2);       // SOI
            fs.WriteByte(0xFF); fs.WriteByte(0xE1);
            fs.WriteByte((byte)(length >> 8)); fs.WriteByte((byte)length);
            fs.Write(exif, 0, exif.Length);
            tiff.WriteTo(fs);
            fs.Write(jpeg, 2, jpeg.Length - 2);
        }

        using (Image check = Image.FromFile(args[0]))
            Console.WriteLine("property items: " + check.PropertyItems.Length);
    }
}
