namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// Settings of a filtering plugin, with the state of its settings dialog.
	/// </summary>
	public class FilterConfiguration : StateEnabledPluginConfiguration
	{
		public FilterConfiguration(string name) : base(name)
		{
		}
	}
}
