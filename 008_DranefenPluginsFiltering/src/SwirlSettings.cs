/*
 * Settings editor for the swirl filter; the constructor builds the strength, direction and fill
 * color controls.
 */
using System.Windows.Forms;
using System.ComponentModel;
using Dranefen.GUI;
using Dranefen.General.Controls;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	[ToolboxItem(false)]
    sealed partial class SwirlSettings : PluginSettingsEditor
	{
        public SwirlSettings()
		{
			InitializeComponent();
		}
	}
}
