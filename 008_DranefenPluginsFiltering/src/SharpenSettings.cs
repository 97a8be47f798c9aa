using System.Windows.Forms;
using System.ComponentModel;

using Dranefen.PluginsInterface;
using Dranefen.Pixels;
using Dranefen.Pixels.Processing.Filters;
using Dranefen.GUI;
using Dranefen.GUI.OutlineControl;
using Dranefen.GUI.ImageProcessor;
using Dranefen.GUI.Resources;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Settings dialog of Sharpen filter
	/// </summary>
	[ToolboxItem(false)]
	public sealed class SharpenSettings : PluginSettingsEditor
    {
    }
}
