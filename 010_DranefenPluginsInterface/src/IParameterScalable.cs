/*
 * Lets a plugin return its parameters scaled by a given ratio.
 */
namespace Dranefen.PluginsInterface
{
    public interface IParameterScalable
    {
        PluginParameters Scale(double ratio);
    }
}
