using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.PluginsInterface.Searching;
using Dranefen.PluginServices.AutoDesigner;
using Dranefen.PluginServices.Automation;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// Finds the plugins: every assembly in the plug-in folder is scanned for non-abstract
  /// subclasses of each plugin base type, each wrapped in the controller of its kind; the
  /// folder's XML files are auto-designer templates. The collections are loaded from the
  /// program's "Plug-Ins" folder when one of them is first asked for.
  /// </summary>
  public static class PluginsManager
  {
    private static readonly object loadLock = new object();
    private static CategorizedPluginControllers filteringPlugins;
    private static CategorizedPluginControllers artworkPlugins;
    private static AutoDesignerPluginControllers autoDesignerPlugins;
    private static AutomationPluginControllers automationPlugins;
    private static CategorizedPluginControllers searchingPlugins;
    private static IDictionary<string, BasePluginControllers> allPluginCollections;

    /// <summary>
    /// Gets the program's plug-in folder: "Plug-Ins" beside the program.
    /// </summary>
    public static string PluginsFolder
    {
      get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plug-Ins"); }
    }

    /// <summary>
    /// Loads the plugins of the program's plug-in folder.
    /// </summary>
    public static void LoadPlugins()
    {
      LoadPlugins(PluginsFolder);
    }

    /// <summary>
    /// Replaces the collections with the plugins of the folder's assemblies and templates; an
    /// assembly that can't be loaded is skipped.
    /// </summary>
    public static void LoadPlugins(string folder)
    {
      lock (loadLock)
      {
        CategorizedPluginControllers filtering = new CategorizedPluginControllers(typeof(FilteringPluginBase), "Filtering");
        CategorizedPluginControllers artwork = new CategorizedPluginControllers(typeof(ArtworkPluginBase), "Artwork");
        AutoDesignerPluginControllers autoDesigner = new AutoDesignerPluginControllers();
        AutomationPluginControllers automation = new AutomationPluginControllers();
        CategorizedPluginControllers searching = new CategorizedPluginControllers(typeof(SearchingPluginBase), "Searching");
        BasePluginControllers[] collections = new BasePluginControllers[] { filtering, artwork, autoDesigner, automation, searching };

        if (Directory.Exists(folder))
        {
          foreach (string file in Directory.GetFiles(folder, "*.dll"))
          {
            Assembly assembly;
            try
            {
              assembly = Assembly.LoadFrom(file);
            }
            catch (Exception)
            {
              continue;
            }
            foreach (BasePluginControllers collection in collections)
              collection.LoadPlugins(assembly);
          }
          autoDesigner.LoadXmlBasedPluginsFromPath(folder);
        }

        Dictionary<string, BasePluginControllers> all = new Dictionary<string, BasePluginControllers>();
        foreach (BasePluginControllers collection in collections)
          all.Add(collection.CollectionName, collection);

        filteringPlugins = filtering;
        artworkPlugins = artwork;
        autoDesignerPlugins = autoDesigner;
        automationPlugins = automation;
        searchingPlugins = searching;
        allPluginCollections = all;
      }
    }

    private static void EnsureLoaded()
    {
      lock (loadLock)
      {
        if (allPluginCollections == null)
          LoadPlugins();
      }
    }

    public static CategorizedPluginControllers FilteringPlugins
    {
      get { EnsureLoaded(); return filteringPlugins; }
    }

    public static CategorizedPluginControllers ArtworkPlugins
    {
      get { EnsureLoaded(); return artworkPlugins; }
    }

    public static AutoDesignerPluginControllers AutoDesignerPlugins
    {
      get { EnsureLoaded(); return autoDesignerPlugins; }
    }

    public static AutomationPluginControllers AutomationPlugins
    {
      get { EnsureLoaded(); return automationPlugins; }
    }

    public static CategorizedPluginControllers SearchingPlugins
    {
      get { EnsureLoaded(); return searchingPlugins; }
    }

    /// <summary>
    /// Gets every collection by its name; null until the plugins are loaded.
    /// </summary>
    public static IDictionary<string, BasePluginControllers> AllPluginCollections
    {
      get { return allPluginCollections; }
    }
  }
}
