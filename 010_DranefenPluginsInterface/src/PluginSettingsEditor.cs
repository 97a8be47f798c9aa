/*
 * Base settings editor control for plugins, hidden from the designer toolbox, which subclasses
 * extend.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Dranefen.General.Controls ;

namespace Dranefen.PluginsInterface
{
	[ToolboxItem( false )]
	public partial class PluginSettingsEditor : StateEnabledSettingsControl
	{
		public PluginSettingsEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns null unless a subclass overrides it.
		/// </summary>
		public virtual PluginParameters Parameters
		{
			get { return null; }
		}
	}
}
