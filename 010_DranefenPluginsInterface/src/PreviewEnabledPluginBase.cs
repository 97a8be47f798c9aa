using System.Drawing;

namespace Dranefen.PluginsInterface
{
    /// <summary>
    /// Lists how a plugin's preview is produced, if it has one at all.
    /// </summary>
    public enum PreviewImageTypes
    {
        NotAvailable,
        SourcePreviewImage,
        DynamicSingle,
        DynamicBeforeAfter,
        DynamicSquare
    }

    public abstract class PreviewEnabledPluginBase : ParameterizedPluginBase
    {
        /// <summary>
        /// This set may differ from DefaultParameters, so a preview can run with its own values.
        /// </summary>
        public abstract PluginParameters PreviewParameters { get; }

        public abstract PreviewImageTypes PreviewImageType { get; }

        public abstract Bitmap PreviewImage { get; }
    }
}
