/*
 * Read-only view of one variable parameter, which exposes its value as text.
 */
using Dranefen.PluginsInterface;

namespace Dranefen.PluginsInterface.Automation
{
    public interface IReadableParameterValue
    {
        string Value { get; }
    }
}
