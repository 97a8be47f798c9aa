using System;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// Names the plugin an item of a plugin list stands for.
  /// </summary>
  public class PluginEventArgs : EventArgs
  {
    private PreviewEnabledPluginBase plugin;

    public PluginEventArgs(PreviewEnabledPluginBase plugin)
    {
      this.plugin = plugin;
    }

    public PreviewEnabledPluginBase GetSelectedPlugin()
    {
      return plugin;
    }
  }
}
