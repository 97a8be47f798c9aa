using System;
using System.IO;
using System.IO.Compression;

namespace Dranefen.General.Compression
{
    /// <summary>
    /// Expands files compressed with one of the <see cref="CompressionMethod"/>s.
    /// </summary>
    public static class Compressor
    {
        /// <summary>
        /// Writes the expanded content of the source file to the target file, replacing it.
        /// </summary>
        public static void Decompress(string sourceFile, string targetFile, CompressionMethod method)
        {
            using (FileStream source = new FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (Stream expanded = method == CompressionMethod.GZip
                ? (Stream)new GZipStream(source, CompressionMode.Decompress)
                : new DeflateStream(source, CompressionMode.Decompress))
            using (FileStream target = new FileStream(targetFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                expanded.CopyTo(target);
            }
        }
    }
}
