namespace Dranefen.General.Compression
{
    /// <summary>
    /// How a file is compressed; stored by name in the update's version XML.
    /// </summary>
    public enum CompressionMethod
    {
        /// <summary>The gzip format (RFC 1952).</summary>
        GZip,

        /// <summary>A raw deflate stream (RFC 1951).</summary>
        Deflate
    }
}
