/*
 * Settings editor holding the tent blur radius track bar; the constructor only builds its
 * controls.
 */
using System.Windows.Forms;
using System.ComponentModel;
using Dranefen.General.Controls;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	[ToolboxItem(false)]
	sealed partial class TentBlurSettings : PluginSettingsEditor
	{
		public TentBlurSettings()
		{
			InitializeComponent();
		}
	}
}
