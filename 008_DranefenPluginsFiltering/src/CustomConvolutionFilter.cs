/*
 * Registers a hidden convolution filter under the key "CustomConvolution". Its parameters come
 * from CustomConvolutionFilterFactory, and the kernel work is done by ConvolutionFilter.Process.
 * Browsable returns false, and the class supplies titles, category and version for the host.
 */
using System;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	[System.Runtime.InteropServices.Guid("d5ae6c1a-db5c-4a35-80da-13e7497abe78")]
	[KeyAttribute("CustomConvolution")]
	public sealed class CustomConvolutionFilter : ConvolutionFilter
	{
		#region Plugin Overrides

		/// <summary>
		/// Version of the custom convolution filter.
		/// </summary>
		private static readonly Version version = new Version(1, 0, 0, 0);

		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		#endregion

		public CustomConvolutionFilter() : base(new CustomConvolutionFilterFactory()) { }

		#region Plugin bass overrides

		public override string Type
		{
			get { return "CustomConvolution"; }
		}

		public override string Category
		{
			get { return "Blurs and Sharpens"; }
		}

		public override PluginSettingsEditor CreateSettingsDialog()
		{
			// The editor returned here is a MotionBlurSettings panel; no custom-convolution editor
			// is created.
			return new MotionBlurSettings();
		}

		public override bool Browsable
		{
			get { return false; }
		}

		public override string Title
		{
			get { return "CustomConvolution"; }
		}

		public override string Description
		{
			get { return "CustomConvolution filter or surface"; }
		}

		public override Version Version
		{
			get { return CustomConvolutionFilter.version; }
		}

		public override DateTime ReleaseDate
		{
			get { return this.releaseDate; }
		}

		#endregion
	}
}
