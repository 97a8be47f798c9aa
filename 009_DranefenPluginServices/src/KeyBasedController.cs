using System;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// This is an abstraction of a plugin controller based on a key attribute.
  /// </summary>
  public class KeyBasedController : BaseController
  {
    // Key for this controller instance.
    private string key;

    public KeyBasedController(Type type)
      : base(type)
    {
      GetKey();
    }

    /// <summary>
    /// Exposes the key for this plugin instance.
    /// </summary>
    public virtual string Key
    {
      get { return key; }
    }

    /// <summary>
    /// This function gets key from plugin type attribute.
    /// </summary>
    private void GetKey()
    {
      Attribute[] attributes;
      KeyAttribute attribute;

      // Inherited attributes are not searched, so a plugin only gets a key from a KeyAttribute
      // declared on its own type.
      attributes = this.Type.GetCustomAttributes(typeof(KeyAttribute), false) as Attribute[];

      if (attributes != null)
      {

        // Only the first KeyAttribute is read; if none is found the key stays null.
        if (attributes.Length > 0)
        {
          attribute = attributes[0] as KeyAttribute;
          if (attribute != null)
          {
            key = attribute.Key;
          }
        }
      }
    }

  }
}
