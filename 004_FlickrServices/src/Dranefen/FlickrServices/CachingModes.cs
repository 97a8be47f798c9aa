namespace Dranefen.FlickrServices
{
    /// <summary>
    /// How long a download stays in the cache. None skips the cache, Custom uses the connector's
    /// CacheImagesTimeout and Infinite never expires; every other value is the time to live in
    /// ticks.
    /// </summary>
    public enum CachingModes : long
    {
        None = 0,
        Custom = 1,
        Infinite = 2,
        OneHour = 36000000000L,
        OneDay = 864000000000L,
        OneWeek = 6048000000000L
    }
}
