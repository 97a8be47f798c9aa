using System;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	[GuidAttribute("02c593f9-6fc4-4dc9-b9a5-eed61d0c2d12")]
	[KeyAttribute("Colorize")]
	public sealed partial class ColorizeColorFilter : ColorFilter
	{
		private static readonly System.Version version = new System.Version(1, 0, 0, 0);

		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		public override PreviewImageTypes PreviewImageType
		{
			get
			{
				return PreviewImageTypes.Both;
			}
		}

		public override PluginParameters PreviewParameters
		{
			get
			{
				// The preview sets only saturation, at 0.2; hue and the third value carry the -1
				// marker.
				return new ColorizeParameters(-1f, 0.2f, -1f);
			}
		}

		public override string Type
		{
			get
			{
				return StringResources.Get(173319202);
			}
		}

		public override string Category
		{
			get
			{
				return StringResources.Get(173319219);
			}
		}

		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return new ColorizeSettings();
		}

		public override string Title
		{
			get
			{
				return StringResources.Get(173321581);
			}
		}

		public override string Description
		{
			get
			{
				return StringResources.Get(173321596);
			}
		}

		public override System.Version Version
		{
			get
			{
				return ColorizeColorFilter.version;
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return releaseDate;
			}
		}

		public ColorizeColorFilter() : base(new ColorizeProcessor())
		{
		}
	}
}
