namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A parameter a variable offers; its value starts empty and is given when the variable is
	/// used.
	/// </summary>
	public class AvailableParameterValue : ParameterValue
	{
		private string description;
		private VariableEditPlatforms editPlatform;
		private string type;

		public AvailableParameterValue(string description, VariableEditPlatforms editPlatform, string type) : base(null)
		{
			this.description = description;
			this.editPlatform = editPlatform;
			this.type = type;
		}

		public string Description
		{
			get { return description; }
		}

		public VariableEditPlatforms EditPlatform
		{
			get { return editPlatform; }
		}

		public string Type
		{
			get { return type; }
		}
	}
}
