/*
 * Base for per-pixel color filters. Process walks each rectangle in the bounds column by column,
 * takes its rows from the matching PartTop and PartBottom entries, and hands each target pixel's
 * byte pointer to the subclass's ProcessPixel along with the parameter values. Pixels are changed
 * in place on the target, and each one counts toward CompletedPixels.
 */
using System.Drawing;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	public abstract partial class ColorFilter : CommonFilteringPlugin
	{
		public override string Author
		{
			get
			{
				return StringResources.Get(173319628);
			}
		}

		public override string WebSite
		{
			get
			{
				return StringResources.Get(173319699);
			}
		}

		protected abstract unsafe void ProcessPixel(byte* pixel, params float[] values);

		public unsafe override void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData)
		{
			Rectangle[] bounds = processArgs.Bounds;
			ColorFilterParameters colorFilterParameters = (ColorFilterParameters)parameters;
			float[] values = (colorFilterParameters != null) ? colorFilterParameters.Get() : null;
			for (int i = 0; i < bounds.Length; i++)
			{
				Rectangle rectangle = bounds[i];
				for (int j = rectangle.Left; j < rectangle.Right; j++)
				{
					// The rectangle's own top and bottom are not used, so PartTop and PartBottom
					// need an entry for every index of bounds.
					int num = partData.PartBottom[i];
					for (int k = partData.PartTop[i]; k < num; k++)
					{
						this.ProcessPixel(target.GetPixelPointerAsByte(j, k), values);
						partData.CompletedPixels += 1L;
					}
				}
			}
		}
	}
}
