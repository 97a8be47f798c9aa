/*
 * Contract for the object that runs an automation. Play starts from a rule node, Stop ends the
 * run, and Playing and Aborting report its state. AddAutomationEvent records an event tied to a
 * rule, a plugin and a file.
 */
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Automation;
using Dranefen.General;

namespace Dranefen.PluginsInterface.Automation
{
    public interface IAutomationPlayer
    {
        void Play(IRuleNode processStartNode);
        void Stop();

        bool TreatWarningsAsErrors { get; set; }

        bool Playing { get; }
        bool Aborting { get; }

        void AddAutomationEvent(IRule rule,
                                AutomationPluginBase sourcePlugin,
                                IReadonlyFilenameBuilder affectedFile,
                                EventTypes eventType,
                                string message,
                                string details);
    }
}
