using System;
using System.Collections.Generic;
using System.IO;
using Dranefen.Imaging;
using System.Drawing;
using System.Drawing.Imaging;

namespace Dranefen.Global.ImageMerging{
    /// <summary>Unites several files to one multiframe image</summary>
    public abstract class MultiframeMerger: IImageMerger{
        #region Privies

        /// <summary>Encoder parameters for ordinary image part saving</summary>
        private EncoderParameters ImageParameters;
        /// <summary>MultiframeMerger File writing stream</summary>
        private FileStream stream;
        /// <summary>Final multiframe image file name</summary>
        private string fileName;
        /// <summary>Final multiframe image file</summary>
        private Bitmap finalImage;
        /// <summary>Indicates whether the file must be kept on cancel</summary>
        private bool canceled;
        /// <summary>Copy of the first frame, for when the pages are written without GDI+</summary>
        private Bitmap firstPage;
        /// <summary>The pages, once GDI+ has refused to append one (null until then)</summary>
        private List<Bitmap> pages;
        

        /// <summary>Ordinary saving EncoderParameters</summary>
        private static EncoderParameters CommonParameters = CreateCommonParameters();

        /// <summary>First image saving EncoderParameters</summary>
        private static EncoderParameters FirstImageParameters = CreateFirstImageParameters();

        /// <summary>Final image saving EncoderParameters</summary>
        private static EncoderParameters FinalImageParameters = CreateFinalImageParameters();

        #endregion


        /// <summary>Ctor</summary>
        public MultiframeMerger() {
            // ExtraParameters is virtual and read from this constructor, so overrides run before
            // the derived constructor body and must not rely on its fields. For TIFF the result is
            // [Compression LZW, SaveFlag MultiFrame].
            this.ImageParameters = CombineParameters(this.ExtraParameters, FirstImageParameters);
        }



        #region IMergeImages Members

        /// <summary>Initializes saving job</summary>
        /// <param name="filename">File name to save multiframe image</param>
        /// <param name="firstImage">First image in multiframe image</param>
        public void Initialize(string filename, Bitmap firstImage) {
            try {
                if(File.Exists(this.fileName))
                    this.canceled = true;
                this.finalImage = firstImage;
                this.fileName = filename;
                // FileMode.Create truncates an existing file. Other processes may read it while it
                // is being written.
                this.stream = new FileStream(this.fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                this.canceled = false;
                // The first frame goes to the stream with the MultiFrame flag. finalImage then
                // receives every later frame through SaveAdd.
                this.FormatImagePage(this.finalImage, true);
            } catch(Exception) {
                this.Cancel();
                throw;
            }
        }

        /// <summary>Adds a frame to multiframe image file.</summary>
        public void AddImage(Bitmap image) {
            try {
                this.FormatImagePage(image, false);
            } catch(Exception) {
                this.Cancel();
                throw;
            }
        }

        /// <summary>Saves the resulting file</summary>
        public void Save() {
            try {
                // Pages GDI+ could not append are written as a whole instead.
                if(this.pages != null) {
                    this.stream.SetLength(0);
                    TiffPagesWriter.Write(this.stream, this.pages);
                    return;
                }
                // The Flush flag completes the file. It must follow the last AddImage and come
                // before Close.
                this.finalImage.SaveAdd(FinalImageParameters);
            } catch(Exception) {
                this.Cancel();
                throw;
            }
        }

        /// <summary>Closes multiframe image file</summary>
        public void Close() {
            // Repeated calls do nothing because the field is cleared. Both Cancel and the dialog's
            // finally block call this.
            if(this.stream != null) {
                this.stream.Close();
                this.stream = null;
            }
        }

        /// <summary>Cancel job; closes file (removes if needed)</summary>
        public void Cancel() {
            // The stream is closed first so the open handle does not block File.Delete.
            this.Close();

            if(!this.canceled)
                return;

            // Try removing the image
            if(File.Exists(this.fileName)) {
                File.Delete(this.fileName);
            }
        }

        #endregion

        /// <summary>Initializes the saing of one image piece (frame)</summary>
        /// <param name="image">Image to save</param>
        /// <param name="isFirst">Whether the image is a first frame of multiframe image</param>
        private void FormatImagePage(Bitmap img, bool isFirst) {
            // Get the active, first and only dimension
            bool saved = false;
            // Only the first frame dimension is walked. A source with more than one frame, such as
            // a multi-page TIFF, has each frame copied. Other sources are saved once below.
            Guid[] dims = img.FrameDimensionsList;
            if(dims != null) {
                FrameDimension dim = new FrameDimension(img.FrameDimensionsList[0]);
                int frameNum = dim == null ? 0 : img.GetFrameCount(dim); // Number of frames
                if(frameNum > 1) {
                    saved = true;
                    for(int i = 0; i < frameNum; ++i) { // For each frame
                        img.SelectActiveFrame(dim, i);
                        // Only frame 0 of the first image starts the file. Its remaining frames
                        // are appended.
                        this.SaveFrame(img, isFirst && i == 0);
                    }
                }
            }
            if(!saved)
                this.SaveFrame( img, isFirst );
        }

        /// <summary>Saves one image piece (frame)</summary>
        /// <param name="image">Image to save</param>
        /// <param name="isFirst">Whether the image is a first frame of multiframe image</param>
        private void SaveFrame(Bitmap img, bool isFirst) {
            // Save with the MultiFrame flag must precede any SaveAdd on finalImage. Later frames
            // are appended as pages.
            if(isFirst) {
                img.Save(this.stream, this.Codec, this.ImageParameters);
                this.firstPage = new Bitmap(img);
                this.pages = null;
            } else if(this.pages == null) {
                try {
                    this.finalImage.SaveAdd(img, CommonParameters);
                } catch(NotImplementedException) {
                    // GDI+ without page appending (libgdiplus): the pages are kept for Save.
                    this.pages = new List<Bitmap> { this.firstPage, new Bitmap(img) };
                }
            } else
                this.pages.Add(new Bitmap(img));
        }

        /// <summary>Combines two sets of parameters (in case of two extra additions)</summary>
        /// <param name="customParameters">Extra parameters of a codec, specific for image format</param>
        /// <param name="standardParameters">Standard parameters</param>
        private EncoderParameters CombineParameters(EncoderParameters customParameters, EncoderParameters standardParameters) {
            // Custom parameters come first, then standard ones: 1 + 1 gives 2 entries. Neither
            // argument may be null.
            EncoderParameters ret = new EncoderParameters(customParameters.Param.Length + standardParameters.Param.Length);
            int i = 0;
            for(; i < customParameters.Param.Length; ++i) {
                ret.Param[i] = customParameters.Param[i];
            }
            for(int j = 0; j < standardParameters.Param.Length; ++j) {
                ret.Param[i] = standardParameters.Param[j];
                ++i;
            }
            return ret;
        }

        /// <summary>Creates common parameters</summary>
        private static EncoderParameters CreateCommonParameters() {
            // FrameDimensionPage appends the frame as a new page.
            return new EncoderParameters(1) {
                Param = new EncoderParameter[1] {
                    new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage)
                } };
        }
        /// <summary>Creates first page parameters</summary>
        private static EncoderParameters CreateFirstImageParameters() {
            EncoderParameters p = new EncoderParameters(1);
            // MultiFrame marks the first Save as the start of a multiframe file that stays open
            // for SaveAdd.
            p.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
            return p;
        }

        /// <summary>Creates final page parameters</summary>
        private static EncoderParameters CreateFinalImageParameters() {
            EncoderParameters p = new EncoderParameters(1);
            // Flush ends the multiframe file after the last page.
            p.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
            return p;
        }


        /// <summary>May be overrided by implementers; extra parameters to save</summary>
        protected virtual EncoderParameters ExtraParameters { get { return new EncoderParameters(0); } }

        #region IImageMerger Members

        /// <summary>Provides a default file extension</summary>
        public abstract string DefaultExtension { get; }

        /// <summary>Provides a set of possible file extensions. Extensions are separated by semicolon</summary>
        public abstract string Extensions { get; }

        /// <summary>Title for extensions (e.g. "TIFF Images")</summary>
        public abstract string ExtensionsTitle { get; }

        /// <summary>Returns codec appropriate for wrking with these files</summary>
        protected abstract ImageCodecInfo Codec{get;}

        #endregion
    }
}
