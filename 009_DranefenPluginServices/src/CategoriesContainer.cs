using System.Collections;
using System.Collections.Generic;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// Plugin category names, each once, in the order they were added.
  /// </summary>
  public sealed class CategoriesContainer : IEnumerable<string>
  {
    private List<string> categories = new List<string>();

    public void Add(string category)
    {
      if (!categories.Contains(category))
        categories.Add(category);
    }

    public int Count
    {
      get { return categories.Count; }
    }

    public IEnumerator<string> GetEnumerator()
    {
      return categories.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
