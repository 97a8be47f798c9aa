using System;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// Information arguments of the plugin.
  /// </summary>
  public class PluginAddedEventArgs : EventArgs
  {
    // Plugin controller instance.
    private BaseController plugin;

    public PluginAddedEventArgs(BaseController plugin)
    {
      Fill(plugin);
    }

    /// <summary>
    /// Gets plugin controller instance.
    /// </summary>
    public BaseController PluginController
    {
      get { return plugin; }
    }

    /// <summary>
    /// Sets the plugin controller instance.
    /// </summary>
    /// <param name="plugin">Plugin controller instance</param>
    private void Fill(BaseController plugin)
    {
      this.plugin = plugin;
    }
  }
}
