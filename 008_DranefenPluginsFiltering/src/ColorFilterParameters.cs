/*
 * Holds the float array used by ColorFilter.Process; Get returns the stored array itself, not a
 * copy.
 */
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public abstract class ColorFilterParameters : PluginParameters
	{
		private float[] values;

		public ColorFilterParameters(params float[] values)
		{
			this.values = values;
		}

		internal float[] Get()
		{
			return values;
		}
	}
}
