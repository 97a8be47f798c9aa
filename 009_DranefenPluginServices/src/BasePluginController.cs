using System;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// Controls one plugin: creates its instance when first asked for and tells where it comes from.
  /// </summary>
  public class BasePluginController : KeyBasedController
  {
    private PluginBase instance;

    public BasePluginController(Type type)
      : base(type)
    {
    }

    /// <summary>
    /// Gets the plugin instance, created and initialized on first use.
    /// </summary>
    public PluginBase BaseInstance
    {
      get
      {
        if (instance == null)
        {
          instance = CreateInstance();
          if (instance != null)
            instance.Initialize();
        }
        return instance;
      }
    }

    /// <summary>
    /// Gets the path of the assembly that holds the plugin.
    /// </summary>
    public string AssemblyPath
    {
      get { return Type.Assembly.Location; }
    }

    /// <summary>
    /// Gets the root namespace of the plugin assembly (its name), which prefixes its embedded
    /// resources.
    /// </summary>
    public string MainNamespace
    {
      get { return Type.Assembly.GetName().Name; }
    }

    /// <summary>
    /// Gets whether the plugin is enabled in its configuration; a plugin without one is always
    /// enabled.
    /// </summary>
    public bool Enabled
    {
      get
      {
        PluginConfiguration configuration = BaseInstance.Configuration;
        return configuration == null || configuration.Enabled;
      }
    }

    /// <summary>
    /// Creates an instance of the plugin type.
    /// </summary>
    protected virtual PluginBase CreateInstance()
    {
      return Activator.CreateInstance(Type) as PluginBase;
    }
  }
}
