using System;
using System.Xml;
using System.Resources;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginServices.AutoDesigner
{
	/// <summary>
	/// Controls a XML based Auto Designer Template
	/// </summary>
	public class XmlBasedController: AutoDesignerPluginController
	{
		#region Fields
		private string sourceFile;
		private Guid guid;
		private string key;
		private string name;
		#endregion

		/// <summary>
		/// Constructs an instance of <see cref="XmlBasedController"/> class.
		/// </summary>
		/// <param name="sourceFile">The source xml file path.</param>
		public XmlBasedController(string sourceFile):base(typeof(Dranefen.Plugins.AutoDesigner.XmlBasedTemplate))
		{
			this.sourceFile = sourceFile;
			this.LoadSourceFile(sourceFile);
		}

		#region Accessors
		/// <summary>
		/// Returns the associated source file path of this instance.
		/// </summary>
		public string SourceFile { get { return this.sourceFile;}}
		#endregion

		private void LoadSourceFile (string filename)
		{
			XmlDocument x = new XmlDocument();
			// A null resolver keeps the loader from fetching external DTDs or entities while it
			// reads the template file.
			x.XmlResolver = null;
			x.Load(filename);
			// The search is document-wide, so the first plugin element at any depth is used.
			XmlNode plugin = x.SelectSingleNode("//plugin");
			if (plugin != null)
			{
				// The name and guid attributes are required: a missing one throws a
				// NullReferenceException, and a malformed guid throws a FormatException.
				this.name = plugin.Attributes["name"].Value;
				this.guid = new Guid(plugin.Attributes["guid"].Value);
				// The key attribute is optional, and when it is absent Key stays null.
				XmlAttribute k = plugin.Attributes["key"];
				if (k != null)
				{
					this.key = k.Value;
				}
			}
			else
			{
				throw new Exception(String.Format("No PLUGIN Node in {0}", filename));
			}

			// Drops the reference so the parsed document can be collected; every value needed
			// later was already copied into fields.
			x = null;
		}



		#region PluginController Members
		/// <summary>
		/// Instantiates the XML based template.
		/// </summary>
		protected override PluginBase CreateInstance()
		{
			// The argument order must match a constructor on XmlBasedTemplate that takes the
			// source path and the name, or Activator throws.
			object[] pols = new object[]{this.sourceFile, this.name};
			return Activator.CreateInstance(typeof(Dranefen.Plugins.AutoDesigner.XmlBasedTemplate), pols) as Dranefen.Plugins.AutoDesigner.XmlBasedTemplate;
		}

		/// <summary>
		/// Gets the Guid of the plugin.
		/// </summary>
		public override Guid PluginGuid
		{
			get
			{
				return this.guid;
			}
		}

		/// <summary>
		/// Gets the key for the plugin.
		/// </summary>
		public override string Key
		{
			get
			{
				return this.key;
			}
		}

		#endregion
	}
}
