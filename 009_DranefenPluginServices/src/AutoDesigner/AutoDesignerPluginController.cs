using System;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.AutoDesigner;

namespace Dranefen.PluginServices.AutoDesigner {
	public class AutoDesignerPluginController : BasePluginController {
		public AutoDesignerPluginController(Type type) : base(type) {
		}

		/// <summary>
		/// Gets an instance of the plugin.
		/// </summary>
		public AutoDesignerPluginBase Instance {
			get { return this.BaseInstance as AutoDesignerPluginBase; }
		}

		/// <summary>
		/// Allocates an instance of <see cref="AutoDesignerPluginBase"/> from the plugin type.
		/// </summary>
		protected override PluginBase CreateInstance() {
			// create new instance with type
			AutoDesignerPluginBase plugin = Activator.CreateInstance(this.Type) as AutoDesignerPluginBase;

			// initialise an xml-based plugin if the plugin is xml-based
			if (plugin is Dranefen.Plugins.AutoDesigner.XmlBasedTemplate) {
				// The type check above guarantees this cast is not null.
				Dranefen.Plugins.AutoDesigner.XmlBasedTemplate xmlBased = plugin as Dranefen.Plugins.AutoDesigner.XmlBasedTemplate;
				try {
					// The plugin's assembly location is passed to the template so it can find its
					// files; any failure here is swallowed, so the plugin is returned even if not
					// initialised.
					String path = System.Reflection.Assembly.GetAssembly(this.Type).Location;
					xmlBased.Initialise(path);
				} catch (Exception) { }
			}

			// Null when the type does not derive from AutoDesignerPluginBase, since "as" yields
			// null rather than throwing.
			return plugin;
		}
	}
}
