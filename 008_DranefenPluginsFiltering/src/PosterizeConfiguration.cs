using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Configuration of <see cref="PosterizeFilter"/>: its enabled flag and the saved state of its settings
	/// editor, stored under this class's name.
	/// </summary>
	public sealed class PosterizeConfiguration : StateEnabledPluginConfiguration
	{
	}
}
