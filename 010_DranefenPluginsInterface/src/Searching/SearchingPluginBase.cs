/*
 * Base for search plugins: each one checks a single ExaminedFile against the search parameters and
 * its own parameters, returns a bool, and states how costly that check is.
 */
namespace Dranefen.PluginsInterface.Searching
{
	public abstract class SearchingPluginBase : ParameterizedPluginBase
	{
		protected SearchingPluginBase(PluginConfiguration configuration) : base(configuration)
		{
		}

		#region Abstract Members

		public abstract bool AnalyzeFile(ExaminedFile file,  
		                                 SearchParameters searchParams, 
		                                 PluginParameters providerParams);								 
		public abstract SearchCost Cost { get; }

		#endregion
	}
}
