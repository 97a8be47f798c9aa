using System;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// Plugin controllers whose plugins are grouped by type and category.
  /// </summary>
  public class CategorizedPluginControllers : BasePluginControllers
  {
    public CategorizedPluginControllers(Type pluginType, string collectionName)
      : base(pluginType, collectionName)
    {
    }

    /// <summary>
    /// Gets the categories of the enabled, browsable plugins of a type.
    /// </summary>
    public CategoriesContainer GetCategories(string type)
    {
      CategoriesContainer categories = new CategoriesContainer();
      foreach (BasePluginController controller in InnerList)
      {
        ParameterizedPluginBase plugin = controller.BaseInstance as ParameterizedPluginBase;
        if (plugin != null && controller.Enabled && plugin.Browsable && plugin.Type == type)
          categories.Add(plugin.Category);
      }
      return categories;
    }
  }
}
