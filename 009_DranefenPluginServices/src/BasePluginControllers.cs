using System;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// The controllers of one kind of plugins, whose configurations are saved and undone together.
  /// </summary>
  public class BasePluginControllers : KeyBasedControllers
  {
    public BasePluginControllers(Type pluginType, string collectionName)
      : base(pluginType, collectionName)
    {
    }

    /// <summary>
    /// Keeps the current settings of every plugin as the point UndoChanges returns to.
    /// </summary>
    public void SaveCurrentState()
    {
      foreach (BasePluginController controller in InnerList)
      {
        PluginConfiguration configuration = controller.BaseInstance.Configuration;
        if (configuration != null)
          configuration.SaveCurrentState();
      }
    }

    public void UndoChanges()
    {
      foreach (BasePluginController controller in InnerList)
      {
        PluginConfiguration configuration = controller.BaseInstance.Configuration;
        if (configuration != null)
          configuration.UndoChanges();
      }
    }

    public void SaveConfiguration()
    {
      foreach (BasePluginController controller in InnerList)
      {
        PluginConfiguration configuration = controller.BaseInstance.Configuration;
        if (configuration != null)
          configuration.SaveConfiguration();
      }
    }

    /// <summary>
    /// Every plugin is wrapped in a plugin controller.
    /// </summary>
    protected override BaseController CreateController(Type pluginType)
    {
      return new BasePluginController(pluginType);
    }
  }
}
