namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A numeric variable parameter with bounds.
	/// </summary>
	public sealed class AvailableRangedParameterValue : AvailableParameterValue
	{
		private double lowerBound;
		private double upperBound;

		public AvailableRangedParameterValue(string description, VariableEditPlatforms editPlatform, string type, double lowerBound, double upperBound)
			: base(description, editPlatform, type)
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
