/*
 * Registers a Gaussian blur plugin whose pixel work is left entirely to the FastConvolutionFilter
 * base, which is built here around a fresh Kernel. The class itself only supplies descriptive
 * metadata, a preview configuration and the settings editor the host shows.
 */
using System;
using Dranefen.PluginsInterface;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
    [Guid("0bb31b73-189b-4d54-ac51-13234eaa99ec")]
    [Key("GaussianBlur")]
    public sealed class GaussianFilter : FastConvolutionFilter
    {
        readonly DateTime releaseDate = new DateTime(2007, 10, 14);
        TentBlurSettings blurSettings = new TentBlurSettings();

        /// <summary>
        /// Each instance gets its own Kernel object, which is handed to the base convolution filter
        /// that does the actual processing.
        /// </summary>
        public GaussianFilter()
            : base(new Kernel())
        {
        }
        static readonly Version version = new Version(1, 0, 0, 0);

        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.Detailed; }
        }

        public override PluginParameters PreviewParameters
        {
            // A new parameters object with the fixed argument 5 is built on every read, so callers
            // never share one preview instance.
            get { return new GaussianBlurParameters(5); }
        }

        public override string Type
        {
            get { return Builtins.GeneralTypeName; }
        }

        public override string Category
        {
            get { return "Blur"; }
        }

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new GaussianBlurSettings();
        }

        public override string Title
        {
            get { return "Gaussian Blur"; }
        }

        public override string Description
        {
            get { return "Blurs image using Gaussian Function"; }
        }

        public override Version Version
        {
            get { return version; }
        }

        public override DateTime ReleaseDate
        {
            get { return releaseDate; }
        }
    }
}
