using System;
using System.Drawing.Imaging;

namespace Dranefen.Global.ImageMerging {
    /// <summary>A single access point to get merger object by format desired</summary>
    public static class MergersFactory {
        private static IImageMerger _tiffMerger;
        private static IImageMerger[] _mergers;

        /// <summary>Gets IImageMerger by format</summary>
        /// <param name="format">Format for image</param>
        /// <returns>IImageMerger object</returns>
        public static IImageMerger FromFormat(ImageFormat format) {
            // One shared TiffMerger serves every caller, so its file state carries across dialogs.
            // Any other format throws.
            if(format == ImageFormat.Tiff) {
                if(_tiffMerger == null)
                    _tiffMerger = new TiffMerger();
                return _tiffMerger;
            }
            throw new ArgumentException("Unsupported format");
        }

        /// <summary>Gets IImageMerger by file extension recognition</summary>
        /// <param name="extension">Extension of image file</param>
        /// <returns>IImageMerger object</returns>
        public static IImageMerger FromExtension(string extension) {
            GetAll();
            // Extensions is a single string, so this is a substring test: ".tif" matches "*.tif",
            // but ".tiff" does not.
            for(int i = 0; i < _mergers.Length; ++i)
                if(_mergers[i].Extensions.Contains(extension))
                    return _mergers[i];
            // The dialog catches this and falls back to the selected filter.
            throw new ArgumentException("Unsupported format");
        }

        /// <summary>Gets all possible mergers</summary>
        /// <returns>IImageMergers array</returns>
        public static IImageMerger[] GetAll() {
            // Built on the first call. Every caller gets this same shared array.
            if(_mergers == null) {
                _mergers = new IImageMerger[1];
                _mergers[0] = MergersFactory.FromFormat(ImageFormat.Tiff);
            }
            return _mergers;
        }
    }
}
