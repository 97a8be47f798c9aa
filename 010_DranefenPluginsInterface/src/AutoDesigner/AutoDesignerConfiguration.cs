namespace Dranefen.PluginsInterface.AutoDesigner
{
	/// <summary>
	/// Settings of an auto-designer plugin or template.
	/// </summary>
	public class AutoDesignerConfiguration : PluginConfiguration
	{
		public AutoDesignerConfiguration(string configFileName) : base(configFileName)
		{
		}
	}
}
