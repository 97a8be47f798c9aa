using System;
using System.Runtime.InteropServices;
using Dranefen.General;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.Pixels;
using Dranefen.Pixels.Processing.Filters;

namespace Dranefen.Plugins.Filtering
{
    /// <summary>
    /// Scatter filter
    /// </summary>
    [Dranefen.PluginsInterface.KeyAttribute("Scatter")]
    [Guid("8a373f68-1ff6-4223-8a8d-17915cd7c2af")]
    public sealed class ScatterFilter : CommonFilteringPlugin
    {
        #region PluginBase Members
        
        readonly System.DateTime releaseDate = new System.DateTime(2007, 10, 14);
        static readonly Version version = new Version(1, 0, 0, 0);
        
        #endregion

        #region ImageFilterPluginBase Members
        
        ///<summary />
        public ScatterFilter()
            : base(new ScatterConfiguration())
        {
        }

        ///<summary/>
        public override PreviewImageTypes PreviewImageType
        {
            // Preview is rendered from pixel data rather than a stored image.
            get { return PreviewImageTypes.PixelarsData; }
        }

        ///<summary/>
        public override PluginParameters PreviewParameters
        {
            // The preview always uses a fixed 5-pixel range, whatever the user has chosen.
            get { return new ScatterParameters(5); }
        }

        ///<summary/>
        public override string Type
        {
            // Registers the filter as one that works on whole images.
            get { return AutodetectPluginCategory.Image; }
        }

        /// <summary/>
        public override string Category
        {
            // Places the filter in the artistic group of the filter menu.
            get { return FilterCategories.Artistic; }
        }

        ///<summary/>
        public override PluginSettingsEditor CreateSettingsDialog()
        {
            // Each call builds a new settings dialog; no instance is shared between callers.
            return new ScatterSettings();
        }

        #endregion

        #region PluginBase Members

        ///<summary/>
        public override string Author
        {
            get { return "Sam Sample"; }
        }

        ///<summary/>
        public override string Title
        {
            get { return "Scatter"; }
        }

        ///<summary/>
        public override string Description
        {
            get { return "Generates random scattering efect"; }
        }

        ///<summary/>
        public override Version Version
        {
            get { return version; }
        }

        ///<summary/>
        public override DateTime ReleaseDate
        {
            get { return releaseDate; }
        }

        ///<summary/>
        public override string WebSite
        {
            get { return "http://project.example"; }
        }
        #endregion
    }
}
