/*
 * Registers the emboss filter under the key "Emboss" as a ConvolutionFilter. The kernel comes from
 * EmbossParameters through EmbossFilterFactory, and EmbossSettings edits it. The remaining members
 * report preview style and metadata.
 */
using System;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	[System.Runtime.InteropServices.Guid("eeb5e056-9617-474a-b785-29c48dadba2c")]
	[KeyAttribute("Emboss")]
	public sealed class EmbossFilter : ConvolutionFilter
	{
		#region Plugin Overrides

		/// <summary>
		/// Version of the emboss filter.
		/// </summary>
		private static readonly Version version = new Version(1, 0, 0, 0);

		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		#endregion

		public EmbossFilter() : base(new EmbossFilterFactory()) { }

		#region Plugin bass overrides

		public override PreviewImageTypes PreviewImageType
		{
			get { return PreviewImageTypes.Preview; }
		}

		public override PluginParameters PreviewParameters
		{
			// Radius 1 at 45 degrees with the default bias of 128 gives a 3x3 kernel with one -1
			// and one +1.
			get { return new EmbossParameters(1, 45); }
		}

		public override string Type
		{
			get { return "Emboss"; }
		}
		
		public override string Category
		{
			get { return "Distortion"; }
		}

		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return new EmbossSettings();
		}

		public override string Title
		{
			get { return "Emboss"; }
		}

		public override string Description
		{
			get { return "Emboss a picture"; }
		}

		public override Version Version
		{
			get { return EmbossFilter.version; }
		}

		public override DateTime ReleaseDate
		{
			get { return this.releaseDate; }
		}

		#endregion
	}
}
