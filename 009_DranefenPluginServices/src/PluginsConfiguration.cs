#region Using directives

using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Dranefen.General;
#endregion

namespace Dranefen.PluginServices
{
	/// <summary>
	/// Summary description for PluginsConfiguration.
	/// </summary>
	public class PluginsConfiguration : Configuration
	{
		#region Properties
		public override ConfigurationPanel ConfigurationPanel
		{
			get
			{
				// Returns a new dialog on every read, so callers should keep the instance they
				// get.
				return new PluginsConfigurationDialog(true);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Save current configuration state to be able to undo changes.
		/// </summary>
		public override void SaveCurrentState()
		{
			base.SaveCurrentState();

			// The plugin collections may not exist yet; in that case only the base state is saved.
			if (PluginsManager.AllPluginCollections != null)
			{
				// Every plugin group is snapshotted together with this configuration, so one undo
				// restores all of them.
				foreach (KeyValuePair<string, BasePluginControllers> pair in PluginsManager.AllPluginCollections) 
				{
					pair.Value.SaveCurrentState();
				}
			}
		}

		/// <summary>
		/// Undo changes to configuration.
		/// </summary>
		public override void UndoChanges()
		{
			// The base configuration is restored first, then each plugin group in the same order
			// they were saved.
			base.UndoChanges();

			if (PluginsManager.AllPluginCollections != null)
			{
				foreach (KeyValuePair<string, BasePluginControllers> pair in PluginsManager.AllPluginCollections) 
				{
					pair.Value.UndoChanges();
				}
			}
		}

		/// <summary>
		/// Save configuration into disk.
		/// </summary>
		protected override void OnSavingConfiguration(object sender, EventArgs e)
		{
			// Only the plugin groups are written to disk here; nothing is written when no
			// collections have been loaded.
			if (PluginsManager.AllPluginCollections != null)
			{
				foreach (KeyValuePair<string, BasePluginControllers> pair in PluginsManager.AllPluginCollections) 
				{
					pair.Value.SaveConfiguration();
				}
			}

		}
		#endregion
	}
}
