using System;
using System.IO;

namespace Dranefen.PluginServices.AutoDesigner {
	public class AutoDesignerPluginControllers : CategorizedPluginControllers {
		public AutoDesignerPluginControllers() : base(typeof(Dranefen.PluginsInterface.AutoDesigner.AutoDesignerPluginBase), "AutoDesigner") {
		}

		/// <summary>
		/// Adds xml-based plugins from the specified path.
		/// </summary>
		/// <param name="path">The path to the plugin Xml.</param>
		public void LoadXmlBasedPluginsFromPath(string path) {
			try {
				// Only top-level *.xml files are read; a missing or unreadable folder is swallowed
				// and nothing is added.
				String[] sourceFiles = Directory.GetFiles(path, "*.xml");

					// load each file
				foreach (String sourceFile in sourceFiles) {
					// Each file handles its own errors, so one bad file does not stop the rest.
					this.LoadXmlBasedPluginFromFile(sourceFile);
				}
			} catch { }
		}

		/// <summary>
		/// Adds an xml-based plugin from the specified source xml file.
		/// </summary>
		/// <param name="sourceXmlFile">The path to the plugin source xml.</param>
		public void LoadXmlBasedPluginFromFile(String sourceXmlFile) {
			XmlBasedController plugin = null;

			try {
				// load the plugin
				plugin = new XmlBasedController(sourceXmlFile);

				// add the plugin if not already added
				if (plugin != null && this.GetControllerByGuid(plugin.PluginGuid) == null) {
					// Only added when no controller with the same plugin GUID exists, so loading a
					// file twice keeps the first one.
					this.Add(plugin);
				}
			} catch { }
		}

		/// <summary>
		/// Creates a <see cref="BaseController"/> for the specified plugin if it's applicable.
		/// </summary>
		/// <param name="pluginType"></param>
		/// <returns></returns>
		protected override BaseController CreateController(Type pluginType) {
			// exclude the user-defined xml template
			if (pluginType == typeof(Dranefen.Plugins.AutoDesigner.XmlBasedTemplate)) {
				// The template type is returned as null so it is not registered as a plugin of its
				// own; its instances come from the XML files.
				return null;
			}

			// create the auto-designer controller
			return new AutoDesignerPluginController(pluginType);
		}
	}
}
