using System.Drawing;

namespace Dranefen.Global.ImageMerging {
    /// <summary>Writes several images as the frames of one multiframe image file.</summary>
    public interface IImageMerger {
        /// <summary>Starts the file with its first frame</summary>
        void Initialize(string filename, Bitmap firstImage);

        /// <summary>Adds a frame</summary>
        void AddImage(Bitmap image);

        /// <summary>Completes the file after the last frame</summary>
        void Save();

        /// <summary>Closes the file</summary>
        void Close();

        /// <summary>Stops the job and closes the file</summary>
        void Cancel();

        /// <summary>Default file extension, without the dot</summary>
        string DefaultExtension { get; }

        /// <summary>File extensions as a dialog filter pattern, separated by semicolons</summary>
        string Extensions { get; }

        /// <summary>Title for the extensions (e.g. "TIFF Images")</summary>
        string ExtensionsTitle { get; }
    }
}
