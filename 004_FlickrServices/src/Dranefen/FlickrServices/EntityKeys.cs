namespace Dranefen.FlickrServices
{
    /// <summary>
    /// Forms the keys under which service data is cached.
    /// </summary>
    public static class EntityKeys
    {
        /// <summary>
        /// The kind and the ID joined, e.g. PhotoContent and "123" give "PhotoContent:123", so the
        /// same ID of two kinds gives two keys.
        /// </summary>
        public static string GetCacheKey(EntityTypes type, string id)
        {
            return type.ToString() + ":" + id;
        }
    }
}
