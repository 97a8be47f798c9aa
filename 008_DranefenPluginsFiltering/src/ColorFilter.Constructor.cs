using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public abstract partial class ColorFilter
	{
		/// <summary>
		/// Each filter hands in its own configuration object.
		/// </summary>
		protected ColorFilter(PluginConfiguration configuration)
			: base(configuration)
		{
		}
	}
}
