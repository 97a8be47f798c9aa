/*
 * Pairs a searching plugin with a PluginParameters set; both are fixed at construction and exposed
 * read-only, and a null for either is stored as given.
 */
namespace Dranefen.PluginsInterface.Searching
{
	public sealed class ProviderInstance
	{
		private SearchingPluginBase plugin ;
		private PluginParameters    parameters ;

		public ProviderInstance( SearchingPluginBase plugin, PluginParameters parameters )
		{
			this.plugin     = plugin ;
			this.parameters = parameters ;
		}

		public PluginParameters Parameters
		{ get { return parameters ; } }

		public SearchingPluginBase Plugin
		{ get { return plugin ; } }
	}
}
