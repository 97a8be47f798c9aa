/*
 * Carries a CustomRendererHandler delegate along with the float values handed to
 * ColorFilterParameters.
 */
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public sealed class CustomRenderParameters : ColorFilterParameters
	{
		CustomRendererHandler renderer;

		public CustomRenderParameters(CustomRendererHandler renderer, float[] values)
			: base(values) 
		{
			this.renderer = renderer;
		}

		#region Properties

		public CustomRendererHandler Renderer
		{
			get { return this.renderer; }
		}

		#endregion
	}
}
