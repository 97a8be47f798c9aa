using System;
using System.Collections.Generic;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// This is an abstraction of class containing controllers for the key-based plugin type.
  /// </summary>
  public class KeyBasedControllers : BaseControllers
  {
    // Cache of key names for fast search.
    private Dictionary<string,KeyBasedController> keys = new Dictionary< string,KeyBasedController >();

    /// <summary>
    /// Class Constructor which sets Plugin type and collection name.
    /// </summary>
    /// <param name="pluginType">Plugin type which will be managed by controller class</param>
    /// <param name="collectionName">Name for collection, which will hold plugin controllers</param>
    public KeyBasedControllers(Type pluginType, string collectionName)
      : base(pluginType, collectionName)
    {
    }

    /// <summary>
    /// Returns the controller for the specified key plugin.
    /// </summary>
    public KeyBasedController this[string key]
    {
      get
      {
        return GetControllerByName(key);
      }
    }

    /// <summary>
    /// Get controller basing on key
    /// </summary>
    /// <param name="key">Controller key</param>
    /// <returns>key-based controller</returns>
    private KeyBasedController GetControllerByName(string key)
    {
      // A found controller is cached under its key, so later lookups skip the scan. A missing key
      // is never cached and is scanned again on every call, and a null key makes ContainsKey
      // throw.
      KeyBasedController keyController;
      // First search in the cache
      if (keys.ContainsKey(key))
        return keys[key];
      // Then search in the collection
      for (int i = 0; i < InnerList.Count; i++)
      {
        // The cast assumes every item is a KeyBasedController; any other item makes this
        // dereference null and throw.
        if ((InnerList[i] as KeyBasedController).Key == key)
        {
          keyController = InnerList[i] as KeyBasedController;
          // Add to the cache
          keys.Add(key, keyController);
          // With duplicate keys, the first controller in list order wins and stays cached.
          return keyController;
        }
      }
      // Controller not found!
      return null;
    }


    /// <summary>
    /// This function creates key-Based controller object and returns it.
    /// </summary>
    /// <param name="pluginType">Type of a plugin for which controller to be created</param>
    /// <returns>Base plugin controller</returns>
    protected override BaseController CreateController(Type pluginType)
    {
      Type plungType;

      plungType = pluginType;
      // Every plugin type added to this collection is wrapped in a KeyBasedController, which the
      // key lookup relies on.
      return new KeyBasedController(plungType);
    }

    /// <summary>
    /// This function removes all the plugins from manager.
    /// </summary>
    protected override void OnClear()
    {
      // The cache must be emptied together with the list, or lookups would keep returning
      // controllers that were removed.
      base.OnClear();

      this.keys.Clear();
    }
  }
}
