using System;
using System.Collections.Generic;

namespace Dranefen.PluginsInterface.Automation
{
  /// <summary>
  /// Represends the collection of exception events.
  /// </summary>
  public class AutomationEvents : System.Collections.CollectionBase
  {
    /// <summary>
    /// Adds the specified <see cref="AutomationEvent"/> to the collection.
    /// </summary>
    /// <param name="automationEvent">Added <see cref="AutomationEvent"/>.</param>
    public void Add(AutomationEvent automationEvent)
    {
      // Duplicates and nulls are accepted; nothing checks the argument.
      this.List.Add(automationEvent);
    }

    /// <summary>
    /// Removes the specified <see cref="AutomationEvent"/> from the collection
    /// </summary>
    /// <param name="automationEvent">Removed <see cref="AutomationEvent"/>.</param>
    public void Remove(AutomationEvent automationEvent)
    {
      // Removes only the first matching occurrence; a missing item is ignored.
      this.List.Remove(automationEvent);
    }

    public void Swap(AutomationEvent x, AutomationEvent y)
    {
      // A null x or y throws NullReferenceException in the message text rather than this
      // exception.
      if (!List.Contains(x))
      {
        throw new Exception("Variable " + x.ToString() + " is not a child of colleciton.");
      }
      else if (!List.Contains(y))
      {
        throw new Exception("Variable " + y.ToString() + " is not a child of colleciton.");
      }
      else
      {
        // IndexOf finds the first occurrence, so with duplicates only the first copies are
        // swapped.
        int sourceIndex = List.IndexOf(x);
        int destinationIndex = List.IndexOf(y);
        AutomationEvent switchItem = x;
        // x was saved beforehand, so this assignment can overwrite its slot safely.
        List[sourceIndex] = List[destinationIndex];
        List[destinationIndex] = switchItem;
      }
    }

    /// <summary>
    /// Gets the event with the specified message.
    /// </summary>
    /// <value></value>
    public AutomationEvent this[string type]
    {
      // Looks up by message text even though the parameter is named type.
      get
      {
        AutomationEvent result;
        try
        {
          result = this.returnVariableByMessage((string)type);
        }
        catch
        {
          throw;
        }
        return result;
      }
    }

    /// <summary>
    /// Gets the specified event message by index.
    /// </summary>
    /// <value></value>
    public new AutomationEvent this[int index]
    {
      get { return (AutomationEvent)List[index]; }
      set { List[index] = value; }
    }

    /// <summary>
    /// Returns the first event whose message equals the argument exactly, case included.
    /// </summary>
    private AutomationEvent returnVariableByMessage(string e)
    {
      for (int i = 0; i < this.List.Count; i++)
      {
        if (((AutomationEvent)this.List[i]).Message == e)
          return (AutomationEvent)this.List[i];
      }
      // The message text is passed as the parameter name of the exception; a null argument throws
      // NullReferenceException here instead.
      throw new ArgumentOutOfRangeException(e.ToString(), "Variable does not exist.");
    }
  }
}
