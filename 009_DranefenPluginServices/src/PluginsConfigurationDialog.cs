using System.Collections.Generic;
using System.Windows.Forms;

using Dranefen.General;

namespace Dranefen.PluginServices
{
	/// <summary>
	/// Settings page of the plug-ins: one tab per plugin collection, each with its
	/// PluginsCollectionEditor.
	/// </summary>
	public class PluginsConfigurationDialog : ConfigurationPanel
	{
		private TabControl collectionsTabs;
		private List<PluginsCollectionEditor> editors = new List<PluginsCollectionEditor>();

		/// <param name="loadConfiguration">True fills the editors at once; otherwise
		/// UpdateConfigurationPanel does.</param>
		public PluginsConfigurationDialog(bool loadConfiguration)
		{
			collectionsTabs = new TabControl();
			collectionsTabs.Dock = DockStyle.Fill;
			Controls.Add(collectionsTabs);

			if (PluginsManager.AllPluginCollections != null)
			{
				foreach (KeyValuePair<string, BasePluginControllers> pair in PluginsManager.AllPluginCollections)
				{
					PluginsCollectionEditor editor = new PluginsCollectionEditor(pair.Value);
					editor.Dock = DockStyle.Fill;
					TabPage page = new TabPage(pair.Key);
					page.Controls.Add(editor);
					collectionsTabs.TabPages.Add(page);
					editors.Add(editor);
				}
			}

			if (loadConfiguration)
				UpdateConfigurationPanel();
		}

		public override void UpdateConfigurationPanel()
		{
			foreach (PluginsCollectionEditor editor in editors)
				editor.LoadConfiguration();
		}

		public override string Title
		{
			get { return "Plug-ins"; }
		}

		public override string Description
		{
			get { return "Enable, disable and configure the plug-ins."; }
		}
	}
}
