using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Configuration of <see cref="MedianFilter"/>: its enabled flag and the saved state of its settings
	/// editor, stored under this class's name. RemoveNoiseFilter inherits it from MedianFilter.
	/// </summary>
	public sealed class MedianConfiguration : StateEnabledPluginConfiguration
	{
	}
}
