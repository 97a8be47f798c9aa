/*
 * Declares the tent blur plugin on the fast convolution base. It adds no processing of its own:
 * the blur weights come from the matrix that TentBlurParameters builds and hands to its base
 * class, while this class supplies preview parameters, the settings dialog and descriptive
 * metadata.
 */
using System;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
    [Key("TentBlur"), Guid("9b82e32a-5865-4f17-ac96-460600ca48db")]
    public sealed class TentBlurFilter : FastConvolutionFilter
    {
        private static readonly Version _version = new Version(1, 0, 0, 0);
        private readonly DateTime _releaseDate = new DateTime(2007, 10, 14);
        private TentBlurSettings _settings = new TentBlurSettings();

        public TentBlurFilter() : base(new MiddleWeightedConfig()) { }

        public override PreviewImageTypes PreviewImageType => PreviewImageTypes.FaceLake;

        /// <summary>
        /// The preview blurs with radius 5, which gives an 11 entry tent.
        /// </summary>
        public override PluginParameters PreviewParameters => new TentBlurParameters(5);

        public override string Type => PlugInCategories.Filter;

        public override string Category => BuiltInCategories.Blur;
        
        public override PluginSettingsEditor CreateSettingsDialog() => new TentBlurSettings();
        
        public override string Title => "Tent Blur";
        public override string Description => "Tent Blur";
        public override Version Version => _version;
        public override DateTime ReleaseDate => _releaseDate;
    }
}
