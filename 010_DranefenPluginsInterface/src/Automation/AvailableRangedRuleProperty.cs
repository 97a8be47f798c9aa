namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A numeric rule property with bounds.
	/// </summary>
	public sealed class AvailableRangedRuleProperty : AvailableRuleProperty
	{
		private double lowerBound;
		private double upperBound;

		public AvailableRangedRuleProperty(string name, string defaultValue, string description, string type, bool invertedOutput, EditPlatforms editPlatform, double lowerBound, double upperBound)
			: base(name, defaultValue, description, type, invertedOutput, editPlatform)
		{
			this.lowerBound = lowerBound;
			this.upperBound = upperBound;
		}

		public double LowerBound
		{
			get { return lowerBound; }
		}

		public double UpperBound
		{
			get { return upperBound; }
		}
	}
}
