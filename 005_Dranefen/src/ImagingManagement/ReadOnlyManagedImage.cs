using System.IO;

namespace Dranefen.ImagingManagement
{
    /// <summary>
    /// A <see cref="ManagedImage"/> opened for reading, shared by any number of consumers.
    /// </summary>
    public sealed class ReadOnlyManagedImage : ManagedImage
    {
        public ReadOnlyManagedImage(string imagePath, IImageConsumer consumer)
            : base(consumer, imagePath, FileAccess.Read, FileShare.ReadWrite)
        {
        }
    }
}
