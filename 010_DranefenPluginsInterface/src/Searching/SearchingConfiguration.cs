/*
 * Places searching settings under the plugin configuration root, joined by a backslash: a root of
 * R gives R\Searching.
 */
using System;

namespace Dranefen.PluginsInterface.Searching
{
	public class SearchingConfiguration : StateEnabledPluginConfiguration
	{
		#region Properties

		public static string RootConfigurationPath
		{
			get { return String.Format( @"{0}\Searching", PluginConfiguration.RootConfigurationPath ) ; }
		}

		#endregion
	}
}
