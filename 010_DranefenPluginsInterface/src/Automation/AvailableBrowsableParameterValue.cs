namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A file variable parameter.
	/// </summary>
	public sealed class AvailableBrowsableParameterValue : AvailableParameterValue
	{
		private bool include;

		public AvailableBrowsableParameterValue(string description, VariableEditPlatforms editPlatform, string type, bool include)
			: base(description, editPlatform, type)
		{
			this.include = include;
		}

		/// <summary>
		/// The declaration's "filter" flag.
		/// </summary>
		public bool Include
		{
			get { return include; }
		}
	}
}
