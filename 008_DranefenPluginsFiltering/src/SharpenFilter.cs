using System;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// A sharpening filter, which tries to normalizes the overall image by performing contrast enhancement.
	/// The normalization is accomplished by setting each pixel to a linear combination of itself and its 
	/// surrounding neighbors, and is accomplished with a convolution matrix.
	/// </summary>
    [Dranefen.PluginsInterface.KeyAttribute("Sharpen")]
    [Guid("51a0ec63-3d5d-4fdb-941a-8d48d7cb7521")]
	public sealed class SharpenFilter : ConvolutionFilter
	{
        #region PluginBase Members

        readonly System.DateTime releaseDate = new System.DateTime(2007, 10, 14);
        static readonly Version version = new Version(1, 0, 0, 0);
        
        #endregion

        #region ImageFilterPluginBase Members
        
        ///<summary />
		public SharpenFilter() : base (new SharpenFilterConfiguration())
		{
		}

        ///<summary/>
        public override PreviewImageTypes PreviewImageType
        {
            // Unlike the scatter and sepia filters, the preview here is a GIF image.
            get { return PreviewImageTypes.Gif; }
        }

        ///<summary/>
        public override PluginParameters PreviewParameters
        {
            // Radius 1 and alpha 1 give a 3x3 kernel: eight entries of -1 around a centre of 17.
            get { return new SharpenParameters(1, 1); }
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
            // Places the filter in the technical group of the filter menu.
            get { return FilterCategories.Technical; }
        }

        ///<summary/>
        public override PluginSettingsEditor CreateSettingsDialog()
        {
            // Each call builds a new settings dialog; no instance is shared between callers.
            return new SharpenSettings();
        }
        #endregion

        #region PluginBase Members
        
        /// <summary/>
        public override string Title
        {
            get { return "Sharpen"; }
        }

        /// <summary/>
        public override string Description
        {
            get { return "Sharpens focused areas of the image"; }
        }
        
        /// <summary/>
        public override Version Version
        {
            get { return version; }
        }

        /// <summary/>
        public override DateTime ReleaseDate
        {
            get { return releaseDate; }
        }

        #endregion

	}
}
