/*
 * Declares the motion blur plugin, a convolution filter whose kernel comes from
 * MotionBlurParameters. That kernel is either the fixed preview set or the one the
 * MotionBlurSettings editor builds from its controls. The metadata getters return fixed strings, a
 * fixed version and a fixed date. The filter keeps no state between runs: it hands a fresh
 * ConvolutionFilterImplementation to the base class and leaves the convolution itself to it.
 */
using System;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering {
    /// <summary>
    /// Motion blur filter.
    /// </summary>
    [Guid("bb25f890-53c7-41a9-9163-3ef356a9805c")]
    [Key("MotionBlur")]
    public sealed class MotionBlurFilter : ConvolutionFilter {
        /// <summary>
        /// Static and marked new, so it hides the base member of the same name. The Version
        /// override returns this one shared value.
        /// </summary>
        private static readonly new Version version = new Version(1, 0, 0, 0);
        private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

        /// <summary>
        /// Created a new instance of <see cref="MotionBlurFilter"/>
        /// </summary>
        public MotionBlurFilter() : base(new ConvolutionFilterImplementation()) { }

        public override PreviewImageTypes PreviewImageType {
            get { return PreviewImageTypes.Global; }
        }

        /// <seealso cref="PluginBase.PreviewParameters"/>
        public override PluginParameters PreviewParameters {
            // Builds a new parameter object on every read, with radius 5 and angle 45. The kernel
            // size is radius × 2 + 1, so this gives an 11 × 11 kernel.
            get { return new MotionBlurParameters(5, 45); }
        }

        #region	Plugins Properties
        /// <seealso cref="PluginBase.Type"/>
        public override string Type {
            get { return Strings.FilterMotionBlur; }
        }

        /// <seealso cref="PluginBase.Category"/>
        public override string Category {
            get { return Strings.QuickBlurCategory; }
        }
        #endregion

        /// <seealso cref="PluginBase.CreateSettingsDialog"/>
        public override PluginSettingsEditor CreateSettingsDialog() {
            return new MotionBlurSettings();
        }

        #region	Properties
        /// <seealso cref="PluginBase.Title"/>
        public override string Title {
            get { return Strings.FilterMotionBlur; }
        }

        /// <seealso cref="PluginBase.Description"/>
        public override string Description {
            get { return Strings.QuickBlurDescription; }
        }

        /// <seealso cref="PluginBase.Version"/>
        public override Version Version {
            get { return version; }
        }

        /// <seealso cref="PluginBase.ReleaseDate"/>
        public override DateTime ReleaseDate {
            get { return releaseDate; }
        }
        #endregion
    }
}
