using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A variable parameter chosen from a list of values.
	/// </summary>
	public sealed class AvailableMultiValueParameterValue : AvailableParameterValue
	{
		private ArrayList values;

		public AvailableMultiValueParameterValue(string description, VariableEditPlatforms editPlatform, string type, ArrayList values)
			: base(description, editPlatform, type)
		{
			this.values = values;
		}

		public ArrayList Values
		{
			get { return values; }
		}
	}
}
