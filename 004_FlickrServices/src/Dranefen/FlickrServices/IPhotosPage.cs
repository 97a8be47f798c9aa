namespace Dranefen.FlickrServices
{
    /// <summary>
    /// A page of photos, whatever the reply's photo type, seen through their IDs.
    /// </summary>
    public interface IPhotosPage
    {
        IPhotoID[] PhotoIDCollection { get; }
    }
}
