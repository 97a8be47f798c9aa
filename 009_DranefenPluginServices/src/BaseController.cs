using System;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// Controls one plugin type found in a plugin assembly.
  /// </summary>
  public class BaseController
  {
    // The plugin type this controller stands for.
    private Type type;

    public BaseController(Type type)
    {
      this.type = type;
    }

    /// <summary>
    /// Gets the plugin type.
    /// </summary>
    public Type Type
    {
      get { return type; }
    }

    /// <summary>
    /// Gets the Guid the plugin is found by: the type's Guid.
    /// </summary>
    public virtual Guid PluginGuid
    {
      get { return type.GUID; }
    }
  }
}
