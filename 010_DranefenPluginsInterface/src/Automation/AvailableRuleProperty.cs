namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A property a rule offers, with its default value and the control that edits it.
	/// </summary>
	public class AvailableRuleProperty
	{
		private string name;
		private string value;
		private string description;
		private string type;
		private bool invertedOutput;
		private EditPlatforms editPlatform;

		public AvailableRuleProperty(string name, string defaultValue, string description, string type, bool invertedOutput, EditPlatforms editPlatform)
		{
			this.name = name;
			this.value = defaultValue;
			this.description = description;
			this.type = type;
			this.invertedOutput = invertedOutput;
			this.editPlatform = editPlatform;
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The default value.
		/// </summary>
		public string Value
		{
			get { return value; }
		}

		public string Description
		{
			get { return description; }
		}

		public string Type
		{
			get { return type; }
		}

		public bool InvertedOutput
		{
			get { return invertedOutput; }
		}

		public EditPlatforms EditPlatform
		{
			get { return editPlatform; }
		}
	}
}
