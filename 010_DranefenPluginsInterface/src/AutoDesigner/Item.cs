/*
 * Base for AutoDesigner items: each one supplies its own configuration editor and draws itself
 * onto a TargetSurface, using its configuration and the template and process parameters.
 */
namespace Dranefen.PluginsInterface.AutoDesigner
{
    public abstract class Item
    {
        public abstract ItemConfigurationEditor CreateConfigurationEditor();
        
        public abstract TargetSurface Draw(Page ownerPage,
                                           ItemConfiguration config,
                                           TemplateGlobalParameters templateParams,
                                           ProcessParameters processParams);
    }
}
