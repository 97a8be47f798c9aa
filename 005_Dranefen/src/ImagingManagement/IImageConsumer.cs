namespace Dranefen.ImagingManagement
{
    /// <summary>
    /// A user of a managed image; asked to let go of it before it is released.
    /// </summary>
    public interface IImageConsumer
    {
        /// <summary>
        /// Returns true when the consumer has stopped using the image; force asks it to let go
        /// even when it would rather keep it.
        /// </summary>
        bool TryReleaseImage(bool force);
    }
}
