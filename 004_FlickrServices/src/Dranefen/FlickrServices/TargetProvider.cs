namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The photo service whose web addresses are formed.
    /// </summary>
    public enum TargetProvider
    {
        Flickr,
        Hq23
    }
}
