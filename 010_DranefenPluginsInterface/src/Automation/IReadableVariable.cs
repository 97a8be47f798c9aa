/*
 * Read-only view of an automation variable: the plugin and categories it comes from, its name, and
 * its parameters indexed by name.
 */
using System;
namespace Dranefen.PluginsInterface.Automation
{
    public interface IReadableVariableParamaters
    {
        IReadableParameterValue this[string name] { get; }
    }

    public interface IReadableVariableBase
    {
        Guid SourcePluginGuid { get; }
        string Category { get; }
        string SubCategory { get; }
        string Name { get; }
    }

    public interface IReadableVariable : IReadableVariableBase
    {
        IReadableVariableParamaters Parameters { get; }
    }
}
