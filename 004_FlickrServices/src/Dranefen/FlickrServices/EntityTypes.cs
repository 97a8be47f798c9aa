namespace Dranefen.FlickrServices
{
    /// <summary>
    /// Kinds of cached service data, each kept under its own key per ID (see EntityKeys).
    /// </summary>
    public enum EntityTypes
    {
        Photo,
        PhotoContent,
        FavoritesList,
        NotInSetPhotoCollection,
        RecentPhotosCollection,
        RecentlyUpdatesPhotoCollection,
        UntaggedPhotoCollection,
        UploadStatus
    }
}
