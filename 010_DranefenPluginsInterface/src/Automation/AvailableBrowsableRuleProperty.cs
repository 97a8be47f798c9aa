namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A file property of a rule.
	/// </summary>
	public sealed class AvailableBrowsableRuleProperty : AvailableRuleProperty
	{
		private bool doubleExclamation;

		public AvailableBrowsableRuleProperty(string name, string defaultValue, string description, string type, bool invertedOutput, EditPlatforms editPlatform, bool doubleExclamation)
			: base(name, defaultValue, description, type, invertedOutput, editPlatform)
		{
			this.doubleExclamation = doubleExclamation;
		}

		/// <summary>
		/// The declaration's "filter" flag.
		/// </summary>
		public bool DoubleExclamation
		{
			get { return doubleExclamation; }
		}
	}
}
