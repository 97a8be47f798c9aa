/*
 * Adds preview support to parameterized plugins. Each plugin states its kind of preview, supplies
 * the parameters to preview with, and may supply its own preview bitmap. The preview kinds form an
 * enum with five distinct values, and every other member is an alias of one of them.
 */
using System.Drawing;

namespace Dranefen.PluginsInterface
{
    public enum PreviewImageTypes
    {
        /// <summary>
        /// NotAvailable is 0, the value a field of this type holds before it is set.
        /// </summary>
        NotAvailable,
        SourcePreviewImage,
        DynamicSingle,
        DynamicBeforeAfter,
        DynamicSquare,

        // The names the host and the plugins use for these kinds: Normal shows the plugin's own
        // preview image, Image the whole processed image, Half one processed half and Selection a
        // processed square in the middle.
        Normal = SourcePreviewImage,
        /// <summary>
        /// Each alias has the value of its target, so Half and DynamicBeforeAfter are both 3. A
        /// switch cannot list both, and ToString on a shared value may return any one of the names
        /// that share it.
        /// </summary>
        Image = DynamicSingle,
        Half = DynamicBeforeAfter,
        Selection = DynamicSquare,
        Before = DynamicBeforeAfter,
        BeforeAndAfter = DynamicBeforeAfter,
        Both = DynamicBeforeAfter,
        Horizontal = DynamicBeforeAfter,
        GradientHorizontal = DynamicBeforeAfter,
        Part = DynamicSquare,
        Square = DynamicSquare,
        AfterProcess = DynamicSingle,
        BackgroundImage = DynamicSingle,
        ForegroundImage = DynamicSingle,
        Base = DynamicSingle,
        BitmapPreview = DynamicSingle,
        DefaultSample = DynamicSingle,
        Detailed = DynamicSingle,
        EmbeddedImage = DynamicSingle,
        FaceLake = DynamicSingle,
        FaceLterre = DynamicSingle,
        Gif = DynamicSingle,
        Global = DynamicSingle,
        MainImage = DynamicSingle,
        Mask = DynamicSingle,
        Original = DynamicSingle,
        PixelarsData = DynamicSingle,
        Preview = DynamicSingle,
        RGB = DynamicSingle,
        Reduced32BitImage = DynamicSingle,
        Rgb24AndGreyscale = DynamicSingle,
        SavedImage = DynamicSingle,
        Source = DynamicSingle,
        Surface = DynamicSingle,
        Texture3x3Difference = DynamicSingle,
        Thumbnail = DynamicSingle
    }

    public abstract class PreviewEnabledPluginBase : ParameterizedPluginBase
    {
        protected PreviewEnabledPluginBase(PluginConfiguration configuration) : base(configuration)
        {
        }

        public abstract PluginParameters PreviewParameters { get; }

        public abstract PreviewImageTypes PreviewImageType { get; }

        public abstract Bitmap PreviewImage { get; }
    }
}
