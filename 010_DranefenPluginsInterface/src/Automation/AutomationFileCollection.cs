/*
 * Holds an ordered list of filename builders to be processed, created from path strings, from a
 * list supplied by the caller, or empty. Add, remove, count, indexed read and enumeration all work
 * directly on that one list.
 */
using System.Collections;
using System.Collections.Generic;
using Dranefen.General;

namespace Dranefen.PluginsInterface.Automation
{
  /// <summary>
  /// Represents the collection of files to be processed.
  /// </summary>
  public sealed class AutomationFileCollection : IEnumerable<IReadonlyFilenameBuilder>
  {
    /// <summary>
    /// Represents files list.
    /// </summary>
    List<IReadonlyFilenameBuilder> files;

    public AutomationFileCollection(string[] filenames)
    {
      files = new List<IReadonlyFilenameBuilder>();
      foreach (string s in filenames)
        files.Add(new FilenameBuilder(s));
    }

    /// <summary>
    /// The caller's list is kept as it is, not copied, so later changes on either side show in
    /// both.
    /// </summary>
    public AutomationFileCollection(List<IReadonlyFilenameBuilder> filenames)
    {
      files = filenames;
    }

    public AutomationFileCollection()
    {
      files = new List<IReadonlyFilenameBuilder>();
    }

    public void Add(IReadonlyFilenameBuilder filename)
    {
      files.Add(filename);
    }

    public void Remove(IReadonlyFilenameBuilder filename)
    {
      // Removes only the first equal entry; an absent entry leaves the list unchanged.
      files.Remove(filename);
    }

    public int Count
    {
      get { return files.Count; }
    }

    public IReadonlyFilenameBuilder this[int index]
    {
      get { return files[index]; }
    }

    #region IEnumerable<IReadonlyFilenameBuilder> Members

    public IEnumerator<IReadonlyFilenameBuilder> GetEnumerator()
    {
      return files.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    /// <summary>
    /// Hands back the same enumerator as the generic overload.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion
  }
}
