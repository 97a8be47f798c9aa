namespace Dranefen.Plugins.Filtering
{
    using System;
    using System.Runtime.InteropServices;
    using Dranefen.PluginsInterface;

    [GuidAttribute("5c631fe7-7143-4480-8469-6c5309ef2962"), KeyAttribute("AdjustHSV")]
    public sealed class AdjustHSVColorFilter : ColorFilter
    {
        private static readonly Version filterVersion = new Version(1, 0, 0, 0);
        private readonly DateTime filterDate = new DateTime(2007, 10, 14);

        #region Constructor
        /// <summary>
        /// Each filter instance hands the base class its own operation object, so no operation is
        /// shared between instances.
        /// </summary>
        public AdjustHSVColorFilter() :
            base(new AdjustHSVFilteringOperation())
        {
        }
        #endregion

        #region Overrides
        public override string Type
        {
            get
            {
                return Strings.ColorFilterType;
            }
        }

        public override string Category
        {
            get
            {
                return Strings.ColorFilterCategory;
            }
        }

        public override PreviewImageTypes PreviewImageType
        {
            get
            {
                return PreviewImageTypes.Original;
            }
        }

        public override PluginParameters PreviewParameters
        {
            get
            {
                // A new parameter object is built on every read, so a caller that changes the
                // returned preview settings does not alter later previews.
                return new AdjustHSVParameters(180f, 0f, 0f);
            }
        }

        /// <summary>
        /// Create settings dialog
        /// </summary>
        /// <returns>result</returns>

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            // A new editor is created on every call, so no dialog state carries over between
            // openings.
            return new AdjustHSVSettings();
        }

        public override string Title
        {
            get
            {
                return Strings.ColorFilterTitle;
            }
        }

        public override string Description
        {
            get
            {
                return Strings.ColorFilterDescription;
            }
        }

        public override Version Version
        {
            get
            {
                return AdjustHSVColorFilter.filterVersion;
            }
        }

        public override DateTime ReleaseDate
        {
            get
            {
                return this.filterDate;
            }
        }
        #endregion
    }
}
