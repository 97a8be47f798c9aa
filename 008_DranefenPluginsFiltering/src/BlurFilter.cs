/*
 * Blur plugin that runs a FastConvolutionFilter built around a BlurIntensityFilter. It supplies
 * its metadata, its Blur category and its preview setup, and offers BlurSettings as the editor
 * that produces its parameters.
 */
namespace Dranefen.Plugins.Filtering
{
	using System;
	using Dranefen.PluginsInterface;
	using System.Runtime.InteropServices;

	[Guid("996eec13-e271-4076-9b94-f6c167f83555"), KeyAttribute("Blur")]
	public sealed class BlurFilter: FastConvolutionFilter 
	{
		public BlurFilter(): base(new BlurIntensityFilter())
		{
		}

		#region PluginBase Members

	    private DateTime releaseDate = new DateTime(2007,10, 14);
        /// <summary>
        /// ReleaseDate and Version return these unchanged, and because version is static, every
        /// instance shares one Version object.
        /// </summary>
        private static readonly Version version= new Version(1, 0, 0, 0);
        TentBlurSettings tentFilterSettings = new TentBlurSettings();

	    public override PreviewImageTypes PreviewImageType
	    {
	        get { return PreviewImageTypes.Texture3x3Difference; }
	    }

	    public override PluginParameters PreviewParameters
	    {
	        // The preview uses radius 5, which BlurParameters turns into an 11-element kernel of
	        // ones.
	        get { return new BlurParameters(5); }
	    }

	    #endregion

        #region PluginImageFilter Members
	    public override string Type
	    {
	        get { return "Blur"; }
	    }

	    public override string Category
	    {
	        get { return "Blur"; }
	    }

	    public override PluginSettingsEditor CreateSettingsDialog()
	    {
	        return new BlurSettings();
	    }
	    #endregion
	    #region Plugin Members

	    public override string Title
	    {
	        get { return "Blur"; }
	    }

	    public override string Description
	    {
	        get { return "Blur filter"; }
	    }

	    public override Version Version
	    {
	        get { return version; }
	    }

	    public override DateTime ReleaseDate
	    {
	        get { return this.releaseDate; }
	    }
	    #endregion
	}

}
