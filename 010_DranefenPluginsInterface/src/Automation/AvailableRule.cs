using System;
using System.Drawing;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A rule a plugin offers: its group is the category, its name the sub-category and its key the
	/// method the plugin runs.
	/// </summary>
	public sealed class AvailableRule : RuleMeta
	{
		private AvailableRuleProperties properties;
		private string description;
		private string image48;
		private string imageFile;
		private Bitmap bitmap;

		public AvailableRule(Guid sourcePluginGUID, RuleType type, string key, string name, string group,
		                     AvailableRuleProperties properties, string description, string image48,
		                     string imageFile, Bitmap bitmap)
			: base(sourcePluginGUID, type, group, name, key)
		{
			this.properties = properties;
			this.description = description;
			this.image48 = image48;
			this.imageFile = imageFile;
			this.bitmap = bitmap;
		}

		public AvailableRuleProperties AvailableProperties
		{
			get { return properties; }
		}

		public string Description
		{
			get { return description; }
		}

		public string Image48
		{
			get { return image48; }
		}

		public string ImageFile
		{
			get { return imageFile; }
		}

		public Bitmap Bitmap
		{
			get { return bitmap; }
		}
	}
}
