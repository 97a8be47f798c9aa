/*
 * Base for plugins with parameters: each one supplies default parameters and a settings editor,
 * and states its type, its category and whether it is browsable.
 */
using System;

namespace Dranefen.PluginsInterface
{
    public abstract class ParameterizedPluginBase : PluginBase
    {
        protected ParameterizedPluginBase(PluginConfiguration configuration) : base(configuration)
        {
        }

        public abstract PluginParameters DefaultParameters { get; }
     
        public abstract PluginSettingsEditor CreateSettingsDialog();
   
        public abstract bool Browsable { get; }

        public abstract string Type { get; }

        public abstract string Category { get; }
    }
}
