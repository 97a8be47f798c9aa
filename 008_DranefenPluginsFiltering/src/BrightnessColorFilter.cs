/*
 * Brightness plugin that wraps a BrightnessContrastChannelFilter in a ColorFilter and supplies its
 * metadata. It previews at brightness 32 on the default sample and offers BrightnessSettings as
 * its editor. It also overrides ProcessPixel to shift the first three bytes of a pixel by the same
 * amount.
 */
namespace Dranefen.Plugins.Filtering
{
	using System;
	using Dranefen.PluginsInterface;
	using System.Drawing;
	using System.Runtime.InteropServices;

	[Guid("f2caa4d7-85b6-4a5c-9cc0-56b9e561aaad"), KeyAttribute("Brightness")]
	public sealed class BrightnessColorFilter: ColorFilter 
	{
		public BrightnessColorFilter(): base(new BrightnessContrastChannelFilter())
		{
		}

		#region PluginBase Members

	    private DateTime releaseDate = new DateTime(2007,10, 14);
        private static readonly Version version= new Version(1, 0, 0, 0);
        public override PluginParameters PreviewParameters
	    {
	        get { return new BrightnessParameters(32.0f); }
	    }

	    public override PreviewImageTypes PreviewImageType
	    {
	        get { return PreviewImageTypes.DefaultSample; }
	    }

	    #endregion

        #region PluginImageFilter Members
	    public override string Type
	    {
	        get { return "Brightness"; }
	    }

	    public override string Category
	    {
	        get { return "Color manipulations"; }
	    }

	    public override PluginSettingsEditor CreateSettingsDialog()
	    {
	        return new BrightnessSettings();
	    }
	    #endregion
	    #region Plugin Members

	    public override string Title
	    {
	        get { return "Тест"; }
	    }

	    public override string Description
	    {
	        get { return "Test plugin"; }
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

	    /// <summary>
	    /// Adds values[0] to the bytes at offsets 2, 1 and 0 and clamps each to 0..255, so 250 + 32
	    /// = 282 becomes 255 and 10 - 32 = -22 becomes 0. For offset 2 the lower bound comes from
	    /// the local green, which is 0, and blue1 holds that byte's old value.
	    /// </summary>
	    protected unsafe override void ProcessPixel(byte* pixel, params float[] values)
	    {
	        byte* red = pixel+2;
	        float green = 0f;
	        float blue1 = *(pixel+2);

	        *red = (byte)Math.Min(Math.Max(green, blue1+values[0]), 255);
	        *(pixel+1) = (byte)Math.Min(Math.Max(0f, *(pixel + 1) + values[0]), 255);
	        *pixel = (byte)Math.Min(Math.Max(0f, *pixel + values[0]), 255);
	    }
	}

}
