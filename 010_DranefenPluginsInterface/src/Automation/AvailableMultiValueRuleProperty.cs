using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A rule property chosen from a list of values.
	/// </summary>
	public sealed class AvailableMultiValueRuleProperty : AvailableRuleProperty
	{
		private ArrayList values;

		public AvailableMultiValueRuleProperty(string name, string defaultValue, string description, string type, bool invertedOutput, ArrayList values, EditPlatforms editPlatform)
			: base(name, defaultValue, description, type, invertedOutput, editPlatform)
		{
			this.values = values;
		}

		public ArrayList Values
		{
			get { return values; }
		}
	}
}
