/*
 * Applies a pixel function supplied by the caller. PreProcess takes the CustomRendererHandler from
 * CustomRenderParameters and stores it in a field. ProcessPixel then passes each pixel pointer and
 * value array to it. PreProcess must therefore run before any pixel is processed.
 */
using System;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	[KeyAttribute("CustomRender")]
	[System.Runtime.InteropServices.Guid("a06674a2-a36d-4056-852a-a0f5155825fa")]
	public sealed class CustomRenderColorFilter : ColorFilter
	{
		#region Plugin Overrides

		/// <summary>
		/// Version of the custom render filter.
		/// </summary>
		private static readonly Version version = new Version(1, 0, 0, 0);

		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		#endregion

		public CustomRenderColorFilter() : base(new CustomRenderColorFilterFactory()) { }

		#region Plugin bass overrides

		public override bool Browsable 
		{
			get
			{
				return false;
			}
		}

		public override PreviewImageTypes PreviewImageType
		{
			get { return PreviewImageTypes.Part; }
		}

		public override string Type
		{
			get { return "CustomRender"; }
		}

		public override string Category
		{
			get { return "Basic adjustments"; }
		}

		public override string Title
		{
			get { return "CustomRender"; }
		}

		public override string Description
		{
			get { return "CustomRender"; }
		}

		public override Version Version
		{
			get { return CustomRenderColorFilter.version; }
		}

		public override DateTime ReleaseDate
		{
			get { return this.releaseDate; }
		}

		#endregion

		/// <summary>
		/// Holds the renderer from the most recent PreProcess call, and all later ProcessPixel
		/// calls on this instance use it.
		/// </summary>
		CustomRendererHandler renderer;

		#region IColorFilter Members

		public override void PreProcess(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs)
		{
			// The "as" cast yields null for any other parameter type, and reading Renderer from
			// null then throws NullReferenceException.
			CustomRenderParameters crp = parameters as CustomRenderParameters;
			this.renderer = crp.Renderer;
		}

		#endregion

		#region CommonFilteringPlugin overrides

		/// <summary>
		/// Every change to the pixel is made by the delegate; this method only forwards the pointer
		/// and values.
		/// </summary>
		protected override unsafe void ProcessPixel(byte* pixel, params float[] values)
		{
			this.renderer(pixel, values);
		}

		#endregion
	}
}
