public sealed class UploadCompletedEventArgs : UploadCancelledEventArgs
{
    private string photoId;

    /// <summary>
    /// Initializes a new instance of the <see cref="UploadCompletedEventArgs"/> class.
    /// </summary>
    /// <param name="photoId">The id of the uploaded photo.</param>
    /// <param name="filePath">The local file path.</param>
    public UploadCompletedEventArgs (string photoId, string filePath) : base (filePath)
    {
        // When raised by PhotoUploadControl, the photo id is never null, because completion is
        // only reported for a returned id.
        this.photoId = photoId;
    }

    public string GetPhotoId ()
    {
        return this.photoId;
    }
}
