using System.Collections.Generic;

namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// Orders providers from the cheapest search to the most expensive one.
	/// </summary>
	public sealed class PriorityComparer : IComparer<ProviderInstance>
	{
		public int Compare(ProviderInstance x, ProviderInstance y)
		{
			return x.Plugin.Cost.CompareTo(y.Plugin.Cost);
		}
	}
}
