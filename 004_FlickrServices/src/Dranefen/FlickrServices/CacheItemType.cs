namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The form of a cached item's data.
    /// </summary>
    public enum CacheItemType
    {
        /// <summary>The raw bytes as downloaded, e.g. a photo file.</summary>
        ByteArray
    }
}
