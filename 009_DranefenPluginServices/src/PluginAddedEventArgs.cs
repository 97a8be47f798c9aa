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

    /// <summary>
    /// Gets plugin controller instance.
    /// </summary>
    public BaseController PluginController
    {
      // Stays null unless Fill has run, and Fill is private and is not called in this class.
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
