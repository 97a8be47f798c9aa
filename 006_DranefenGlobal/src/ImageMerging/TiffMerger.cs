using System.Text;
using Dranefen.Imaging;
using System.Drawing.Imaging;

namespace Dranefen.Global.ImageMerging {
    /// <summary>Performs tiff frame adding to multiframe image code implementation</summary>
    public class TiffMerger: MultiframeMerger {
        #region Privies

        /// <summary>Encoder parameters for tiff image save</summary>
        private static EncoderParameters TiffParameters = CreateTiffParameters();

        /// <summary>Codec supported by this merger</summary>
        private static readonly ImageCodecInfo codec = ImagingHelpers.GetCodecFromFormat(ImageFormat.Tiff);



        /// <summary>Creates parameters for tiff format</summary>
        private static EncoderParameters CreateTiffParameters() {
            EncoderParameters p = new EncoderParameters(1);
            // LZW compression reaches only the first frame's Save through ImageParameters.
            // Appended frames use CommonParameters, which carries no compression entry.
            p.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionLZW);
            return p;

        }

        #endregion



        #region IImageMerger overrides

        /// <summary>Provides a default file extension</summary>
        public override string DefaultExtension { get { return "tif"; } }

        /// <summary>Provides a set of possible file extensions. Extensions are separated by semicolon</summary>
        public override string Extensions { get { return "*.tif"; } }

        /// <summary>Title for extensions (e.g. "TIFF Images")</summary>
        public override string ExtensionsTitle { get { return "TIFF Images"; } }

        /// <summary>Returns EncoderParameters for the TIFF format case</summary>
        protected override EncoderParameters ExtraParameters { get { return TiffParameters; } }

        /// <summary>Returns codec appropriate for wrking with TIFF files</summary>
        protected override ImageCodecInfo Codec {
            // Looked up once per process and used only for the first frame's Save. Extensions
            // "*.tif" serves as the dialog filter pattern and matches ".tif" but not ".tiff" in
            // FromExtension. DefaultExtension is given without a leading dot for
            // SaveFileDialog.DefaultExt.
            get {
                return codec;
            }
        }

        #endregion
    }
}
