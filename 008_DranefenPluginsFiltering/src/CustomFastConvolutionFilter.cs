/*
 * Registers a hidden filter under the key "CustomFastConvolution". The kernel work comes from
 * FastConvolutionFilter, and the parameters come from CustomFastConvolutionFilterFactory. The
 * class has no settings editor and only reports metadata.
 */
using System;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	[KeyAttribute("CustomFastConvolution")]
	[System.Runtime.InteropServices.Guid("1a630f1f-172c-4c14-993a-1437ae982405")]
	public sealed class CustomFastConvolutionFilter : FastConvolutionFilter
	{
		#region Plugin Overrides

		/// <summary>
		/// Version of the custom fast convolution filter.
		/// </summary>
		private static readonly Version version = new Version(1, 0, 0, 0);

		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		#endregion

		public CustomFastConvolutionFilter() : base(new CustomFastConvolutionFilterFactory()) { }

		#region Plugin bass overrides

		public override string Type
		{
			// This reports the same Type string as CustomConvolutionFilter, although the key and
			// Title differ.
			get { return "CustomConvolution"; }
		}

		public override string Category
		{
			get { return "Blurs and Sharpens"; }
		}

		public override PluginSettingsEditor CreateSettingsDialog()
		{
			// Returning null means this filter offers no settings panel.
			return null;
		}

		public override bool Browsable
		{
			get { return false; }
		}

		public override string Title
		{
			get { return "CustomFastConvolution"; }
		}

		public override string Description
		{
			get { return "CustomConvolution filter or surface"; }
		}

		public override Version Version
		{
			get { return CustomFastConvolutionFilter.version; }
		}

		public override DateTime ReleaseDate
		{
			get { return this.releaseDate; }
		}

		#endregion
	}
}
