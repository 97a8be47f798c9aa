/*
 * Holds one bitmap and the list of consumers using it, loading from file when the first consumer
 * attaches and unloading when the last one is released. Release removes a consumer only if it
 * agrees through TryReleaseImage. The disposal mode records ownership: a file-loaded bitmap and
 * its stream are disposed here, while a bitmap passed to LoadFromBitmap is only dropped. Attach
 * and Release share one lock over the consumer list and the load state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace Dranefen.ImagingManagement
{
    public abstract class ManagedImage
    {
        private FileStream imageStream;
        private Bitmap image;
        private string imagePath;
        private FileAccess accessMode;
        private FileShare shareMode;
        private bool loaded;
        private enum DisposalMode { SharedRef, InternalDispose, NoDispose }
        private DisposalMode disposalMode;
        private object synLock = new object();

        protected List<IImageConsumer> Consumers = new List<IImageConsumer>();

        /// <summary>
        /// The mode is set to InternalDispose before Attach, so the first attach loads the file at
        /// once, and a failing load throws out of the constructor.
        /// </summary>
        public ManagedImage(IImageConsumer consumer, string imagePath, FileAccess accessMode, FileShare shareMode)
        {
            this.imagePath = imagePath;
            this.accessMode = accessMode;
            this.shareMode = shareMode;
            this.disposalMode = DisposalMode.InternalDispose;
            Attach(consumer);
        }

        public virtual bool Release(IImageConsumer consumer)
        {
            return Release(consumer, false, false);
        }

        /// <summary>
        /// A consumer not in the list returns false without being asked. skipImageUnload keeps the
        /// bitmap loaded after the last consumer leaves, and tryForce is passed to the consumer
        /// unchanged.
        /// </summary>
        protected bool Release(IImageConsumer consumer, bool skipImageUnload, bool tryForce)
        {
            bool removed = false;
            lock (synLock)
            {
                if (Consumers.Contains(consumer))
                {
                    removed = consumer.TryReleaseImage(tryForce);
                    if (removed)
                    {
                        Consumers.Remove(consumer);
                        if (Consumers.Count == 0 && !skipImageUnload)
                        {
                            UnloadImage();
                        }
                    }
                }
            }
            return removed;
        }
        
        /// <summary>
        /// The list accepts duplicates, so a consumer attached twice needs two successful releases.
        /// Loading comes before Add, so a load that throws leaves the consumer unattached. After
        /// LoadFromBitmap the mode is NoDispose, and attaching never reloads from file.
        /// </summary>
        public virtual void Attach(IImageConsumer consumer)
        {
            lock (synLock)
            {
                if (Consumers.Count == 0 && !loaded && disposalMode == DisposalMode.InternalDispose)
                {
                    LoadFromFile(imagePath);
                }
                Consumers.Add(consumer);
            }
        }
        
        protected void LoadFromBitmap(Bitmap image)
        {
            UnloadImage();
            try
            {
                this.image = image;
                this.disposalMode = DisposalMode.NoDispose;
                this.loaded = true;
            }
            catch
            {
                UnloadImage();
                throw;
            }
        }

        protected void LoadFromFile(string filename)
        {
            UnloadImage();
            try
            {
                // The stream stays open in a field because a GDI+ image read from a stream needs
                // that stream for its whole lifetime. UnloadImage closes it.
                imageStream = new FileStream(imagePath, FileMode.Open, this.accessMode, this.shareMode);
                image = System.Drawing.Image.FromStream(imageStream, false, false) as Bitmap;
                disposalMode = DisposalMode.InternalDispose;
                loaded = true;
            }
            catch
            {
                UnloadImage();
                throw;
            }
        }

        /// <summary>
        /// In NoDispose mode the bitmap is dropped without Dispose, since LoadFromBitmap took it
        /// from the caller, and the stream is not touched.
        /// </summary>
        protected void UnloadImage()
        {
            if(image != null)
            {
                if(disposalMode == DisposalMode.InternalDispose)
                {
                    image.Dispose();
                }
                image = null;
            }
            if(disposalMode == DisposalMode.InternalDispose && imageStream != null)
            {
                imageStream.Close();
                imageStream = null;
            }
            loaded = false;
        }

        /// <summary>
        /// Null whenever no bitmap is loaded.
        /// </summary>
        public Bitmap Image { get { return image; } }
        public string ImagePath { get { return imagePath; } }
    }
}
