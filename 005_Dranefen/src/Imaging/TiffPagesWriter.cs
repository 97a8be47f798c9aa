using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;

namespace Dranefen.Imaging {
    /// <summary>
    /// Writes bitmaps as the pages of one TIFF file (32-bit RGBA, LZW compressed) with LibTiff.
    /// ImageEditor and MultiframeMerger use it where GDI+ cannot append pages to a file.
    /// </summary>
    public static class TiffPagesWriter {
        public static void Write(Stream output, IList<Bitmap> pages) {
            // LibTiff reads back what it wrote while linking the pages, so it writes to memory.
            MemoryStream file = new MemoryStream();
            using (Tiff tiff = Tiff.ClientOpen("merged", "w", file, new TiffStream())) {
                for (int page = 0; page < pages.Count; ++page) {
                    Bitmap bitmap = pages[page];
                    tiff.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
                    tiff.SetField(TiffTag.PAGENUMBER, page, pages.Count);
                    tiff.SetField(TiffTag.IMAGEWIDTH, bitmap.Width);
                    tiff.SetField(TiffTag.IMAGELENGTH, bitmap.Height);
                    tiff.SetField(TiffTag.SAMPLESPERPIXEL, 4);
                    tiff.SetField(TiffTag.BITSPERSAMPLE, 8);
                    tiff.SetField(TiffTag.EXTRASAMPLES, 1, new short[] { (short)ExtraSample.UNASSALPHA });
                    tiff.SetField(TiffTag.ORIENTATION, Orientation.TOPLEFT);
                    tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                    tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
                    tiff.SetField(TiffTag.COMPRESSION, Compression.LZW);
                    tiff.SetField(TiffTag.ROWSPERSTRIP, bitmap.Height);

                    BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    try {
                        byte[] row = new byte[bitmap.Width * 4];
                        for (int y = 0; y < bitmap.Height; ++y) {
                            Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                            // GDI+ keeps BGRA, TIFF wants RGBA.
                            for (int x = 0; x < row.Length; x += 4) {
                                byte blue = row[x];
                                row[x] = row[x + 2];
                                row[x + 2] = blue;
                            }
                            tiff.WriteScanline(row, y);
                        }
                    } finally {
                        bitmap.UnlockBits(data);
                    }
                    tiff.WriteDirectory();
                }
            }
            byte[] bytes = file.ToArray();
            output.Write(bytes, 0, bytes.Length);
        }
    }
}
