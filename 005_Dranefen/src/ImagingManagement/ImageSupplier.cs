/*
 * Hands out one shared managed image per path and access kind, with read-only and read-write
 * images kept in two separate dictionaries, so one path can have one of each. The first request
 * for a path builds the image with the requester. Later requests attach the requester to the
 * existing image. Keys use the default case-sensitive string comparison, so paths written
 * differently get separate images. Nothing here removes an entry.
 */
using System.Collections.Generic;

namespace Dranefen.ImagingManagement
{
    public static class ImageSupplier
    {
        private static Dictionary<string, ReadOnlyManagedImage> readImages = new Dictionary<string, ReadOnlyManagedImage>();
        private static Dictionary<string, ReadWriteManagedImage> writeImages = new Dictionary<string, ReadWriteManagedImage>();
        /// <summary>
        /// A path already in the dictionary is served from it without touching the file again.
        /// </summary>
        public static ReadOnlyManagedImage RequestImageForRead(IImageConsumer requestingConsumer, string imagePath)
        {
            ReadOnlyManagedImage outImage = null;
            // Requests may come from several threads; the lookup and the add are one step.
            lock (readImages)
            {
                if (readImages.ContainsKey(imagePath))
                {
                    outImage = readImages[imagePath];
                    outImage.Attach(requestingConsumer);
                }
                else
                {
                    outImage = new ReadOnlyManagedImage(imagePath, requestingConsumer);
                    readImages.Add(imagePath, outImage);
                }
            }
            return outImage;
        }

        public static ReadWriteManagedImage RequestImageForWrite(IImageConsumer requestingConsumer, string imagePath)
        {
            ReadWriteManagedImage outImage = null;
            // Requests may come from several threads; the lookup and the add are one step.
            lock (writeImages)
            {
                if (writeImages.ContainsKey(imagePath))
                {
                    outImage = writeImages[imagePath];
                    outImage.Attach(requestingConsumer);
                }
                else
                {
                    outImage = new ReadWriteManagedImage(imagePath, requestingConsumer);
                    writeImages.Add(imagePath, outImage);
                }
            }
            return outImage;
        }
    }
}
