using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// The properties a rule offers, in the order they were declared.
	/// </summary>
	public sealed class AvailableRuleProperties : CollectionBase
	{
		public void Add(AvailableRuleProperty property)
		{
			List.Add(property);
		}

		public AvailableRuleProperty this[int index]
		{
			get { return (AvailableRuleProperty)List[index]; }
		}
	}
}
