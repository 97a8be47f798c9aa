using System;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginsInterface.Automation
{
  
    /// <summary>
    /// Represents the event, created by an <see cref="AutomationPluginBase"/> plugin or
    /// one of its components (<see cref="Filter"/>s, <see cref="IRule"/>s etc.) during work.
    /// </summary>
    public sealed class AutomationEvent
  {
    #region Members

    /// <summary>
    /// Event sourcePlugin.
    /// </summary>
    private AutomationPluginBase sourcePlugin;

    /// <summary>
    /// Event source rule.
    /// </summary>
    private IRule sourceRule;

    /// <summary>
    /// Type of event.
    /// </summary>
    private EventTypes eventType;

    /// <summary>
    /// Event source fileName full path.
    /// </summary>
    private string sourceFile;

    /// <summary>
    /// Event description.
    /// </summary>
    private string eventMessage;

    /// <summary>
    /// Event description details, such as full stack message if exception.
    /// </summary>
    private string eventDetails;

    /// <summary>
    /// The date of event.
    /// </summary>
    private System.DateTime eventDate;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="AutomationEvent"/> class.
    /// </summary>
    /// <param name="sourcePlugin">Event source plugin.</param>
    /// <param name="sourceRule">Event source rule.</param>
    /// <param name="sourceFile">Event source file.</param>
    /// <param name="eventType">Type of event.</param>
    /// <param name="message">Event message.</param>
    /// <param name="details">Event details.</param>
    public AutomationEvent(AutomationPluginBase sourcePlugin, IRule sourceRule, string sourceFile, EventTypes eventType, string message, string details)
    {
      // Plugin, rule, file and details are stored as given, so any of them may be null.
      eventDetails = details;
      this.sourcePlugin = sourcePlugin;
      this.sourceRule = sourceRule;
      this.sourceFile = sourceFile;
      this.eventType = eventType;
      this.eventMessage = message;
      // The timestamp is local time taken at construction, not when the event is added to a
      // collection.
      this.eventDate = System.DateTime.Now;
    }

    #region Properties

    /// <summary>
    /// Gets the event source plugin.
    /// </summary>
    /// <value>The source plugin.</value>
    public AutomationPluginBase SourcePlugin
    {
      get { return sourcePlugin; }
    }

    /// <summary>
    /// Gets the event source rule.
    /// </summary>
    /// <value>The source rule.</value>
    public IRule SourceRule
    {
      get { return sourceRule; }
    }

    /// <summary>
    /// Gets the event source file name.
    /// </summary>
    /// <value>The source file.</value>
    public string SourceFile
    {
      get { return sourceFile; }
    }

    /// <summary>
    /// Gets the type of the event.
    /// </summary>
    /// <value>The type of the event.</value>
    public EventTypes EventType
    {
      get { return eventType; }
    }

    /// <summary>
    /// Gets the event message.
    /// </summary>
    /// <value>The message.</value>
    public string Message
    {
      get { return eventMessage; }
    }

    /// <summary>
    /// Gets the event date.
    /// </summary>
    /// <value>The event date.</value>
    public System.DateTime EventDate
    {
      get { return eventDate; }
    }

    /// <summary>
    /// Gets the event details.
    /// </summary>
    /// <value>The details message.</value>
    public string Details
    {
      get { return eventDetails; }
    }
    #endregion
  }
}
