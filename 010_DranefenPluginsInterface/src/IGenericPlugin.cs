/*
 * Lets a plugin turn GenericParameters into its own PluginParameters.
 */
namespace Dranefen.PluginsInterface
{
    public interface IGenericPlugin
    {
        PluginParameters ConvertGenericParameters(GenericParameters parameters);
    }
}
