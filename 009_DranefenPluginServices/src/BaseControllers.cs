using System;
using System.Collections;
using System.Reflection;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// The controllers of every plugin type that derives from one plugin base type.
  /// </summary>
  public class BaseControllers : CollectionBase
  {
    private Type pluginType;
    private string collectionName;

    /// <summary>
    /// Raised for each controller added.
    /// </summary>
    public event EventHandler<PluginAddedEventArgs> PluginAdded;

    /// <summary>
    /// Class Constructor which sets Plugin type and collection name.
    /// </summary>
    public BaseControllers(Type pluginType, string collectionName)
    {
      this.pluginType = pluginType;
      this.collectionName = collectionName;
    }

    /// <summary>
    /// Gets the base type of the plugins this collection holds.
    /// </summary>
    public Type PluginType
    {
      get { return pluginType; }
    }

    /// <summary>
    /// Gets the name of the collection.
    /// </summary>
    public string CollectionName
    {
      get { return collectionName; }
    }

    /// <summary>
    /// Returns the controller whose plugin has the Guid, or null.
    /// </summary>
    public BaseController this[Guid guid]
    {
      get { return GetControllerByGuid(guid); }
    }

    public void Add(BaseController controller)
    {
      List.Add(controller);
      OnPluginAdded(new PluginAddedEventArgs(controller));
    }

    public BaseController GetControllerByGuid(Guid guid)
    {
      foreach (BaseController controller in InnerList)
      {
        if (controller.PluginGuid == guid)
          return controller;
      }
      return null;
    }

    /// <summary>
    /// Adds a controller for every non-abstract class of the assembly that derives from the
    /// plugin type; CreateController may refuse a type by returning null.
    /// </summary>
    public void LoadPlugins(Assembly assembly)
    {
      Type[] types;
      try
      {
        types = assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException e)
      {
        // The types that did load are still used.
        types = e.Types;
      }

      foreach (Type type in types)
      {
        if (type != null && type.IsClass && !type.IsAbstract && type.IsSubclassOf(pluginType))
        {
          BaseController controller = CreateController(type);
          if (controller != null)
            Add(controller);
        }
      }
    }

    /// <summary>
    /// Creates the controller of a plugin type.
    /// </summary>
    protected virtual BaseController CreateController(Type pluginType)
    {
      return new BaseController(pluginType);
    }

    protected virtual void OnPluginAdded(PluginAddedEventArgs e)
    {
      if (PluginAdded != null)
        PluginAdded(this, e);
    }
  }
}
